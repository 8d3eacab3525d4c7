using System;
using System.Buffers;
using System.CodeDom.Compiler;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.Odbc;
using System.Data.SqlTypes;
using System.Diagnostics.CodeAnalysis;
using System.Dynamic;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Numerics;
using System.Reflection;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

using Microsoft.Win32;

using Draritix.Basics;
using Draritix.Data.Providers.Rest;
using Draritix.Data.Providers.Http;


using Formatting = Newtonsoft.Json.Formatting;
using Draritix.Data.Providers.ExactOnline;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.ExactOnline
{
#nullable disable
#pragma warning disable 1591
    /// <summary>
    /// Provider for Exact Online.
    /// </summary>
    public partial class ExactOnlineProvider : IConnectionDataProvider, ISupportsOAuth, IDocumentManagement, DrabeDexProvider,IPreemptiveLoadSource,IFileManagementProvider,IFileManagementWebAddressProvider
    {
        #region Annotations

        #region GetDisplayDocumentsUrl

        /// <summary>
        /// Get a URL to display all documents for an account in the Dossiers en Documenten module.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Step in an execution plan this method belongs to.</param>
        /// <param name="token">Token to read value from.</param>
        /// <param name="additionalResultInformation">Authentication classification information.</param>
        /// <param name="objectDefinition">Target object definition; <c>null</c> when unknown.</param>
        internal string GetDisplayDocumentsUrl(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Basics.SqlExecutionStep sqlExecutionStep,
            JsonValueRef token,
            AdditionalResultInformation additionalResultInformation,
            ObjectDefinition objectDefinition)
        {
            // Checked before the try block because the catch writes token.ToString() into the
            // exception; a null token must fail here with its own code rather than inside the
            // handler.
            if (token == null)
            {
                throw
                    new DraritixSystemException(
                        owner, executionOptions,
                        "itgeneor184",
                        "Missing token.");
            }

            try
            {
                var entryIdString = token["EntryID"]?.ToObject<string>();
                var entryId = DataUtility.ConvertToGuid(owner, executionOptions, entryIdString);
                // Both GUIDs are required. When either field is absent or gives no GUID, null is
                // returned and no link is built. The division code is not required.
                if (!entryId.HasValue)
                {
                    return null;
                }

                var documentIdString = token["Document"]?.ToObject<string>();
                var documentId = DataUtility.ConvertToGuid(owner, executionOptions, documentIdString);
                if (!documentId.HasValue)
                {
                    return null;
                }

                // The division comes from the result metadata, not from the token. A null code is
                // boxed to null and StringBuilder.Append appends nothing for it, so division_code=
                // is then left with an empty value.
                var divisionCode = GetDivisionCode(owner, executionOptions, additionalResultInformation);

                // Worked example: division 123 gives
                // "...&division_code=123&entry_id=<GUID>&document_id=<GUID>". Each GUID uses the
                // default format: 36 characters, lowercase hex with hyphens, no braces. Values are
                // appended without URL encoding, which suits integers and GUIDs.
                StringBuilder sb = new StringBuilder(128);
                sb.Append("https://reports.example/current/eol/nl/Preset?preset=gmr-eol-txn-documents");
                sb.Append("&division_code=");
                sb.Append(divisionCode);
                sb.Append("&entry_id=");
                sb.Append(entryId);
                sb.Append("&document_id=");
                sb.Append(documentId);

                return sb.ToString();
            }
            catch (Exception ex)
            {
                // Only the full token text is attached. The same exception object is rethrown with
                // "throw;", so its type and stack trace stay as raised.
                ex.Data.AddOrKeepUntyped(
                    owner, executionOptions,
                    "draritix-exactonline-get-display-documents-url-json-token",
                    token.ToString());

                throw;
            }
        }

        #endregion GetDisplayDocumentsUrl

        #region GetClassificationInformation

        /// <summary>
        /// Gets administration information from the provided token while throwing an exception if no administration information could be retrieved.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Step in an execution plan this method belongs to.</param>
        /// <param name="jsonFieldName">Field in the JSON token to retrieve the classification information for.</param>
        /// <param name="token">Token to read value from.</param>
        /// <param name="additionalResultInformation">Authentication classification information.</param>
        /// <param name="objectDefinition">Final definition of the object being retrieved. If <c>null</c>, schema or nullability may have been adjusted.</param>
        internal ExactOnlineDivisionAccountClassification
            GetRequiredClassificationInformation(
                GlobalState owner,
                ExecutionOptions executionOptions,
                string jsonFieldName,
                JsonValueRef token,
                AdditionalResultInformation additionalResultInformation,
                ObjectDefinition objectDefinition,
                Basics.SqlExecutionStep sqlExecutionStep)
        {
            // Token and field name are validated before the try block so the catch below can
            // always read both.
            if (token == null)
            {
                throw
                    new DraritixSystemException(
                        owner, executionOptions,
                        "itgeneor315",
                        "Missing token.");
            }
            if (string.IsNullOrEmpty(jsonFieldName))
            {
                throw
                    new DraritixSystemException(
                        owner, executionOptions,
                        "itgeneor316",
                        "Missing JSON field name.");
            }

            try
            {
                // A field value that cannot be read as a GUID throws here and is annotated in the
                // catch. A missing field gives null instead.
                var id = token[jsonFieldName]?.ToObject<Guid?>();
                // Both the GUID and the division code must be present. If either is missing, null
                // is returned rather than an exception, so callers must handle a null
                // classification.
                var division =
                    GetDivisionCode(owner, executionOptions, additionalResultInformation);

                // Administration number provided?
                if (id.HasValue && division.HasValue)
                {
                    return
                        accountClassifications
                            .GetAccountClassificationInformationById(
                                owner, executionOptions,
                                this, division.Value, id.Value,
                                sqlExecutionStep
                            );
                }

                return null;
            }
            catch (Exception ex)
            {
                // The field is read again as plain text so the annotation shows the raw value that
                // failed GUID conversion. Any failure of this second read is swallowed, so the
                // exception rethrown is always the original one.
                string id = null;
                try
                {
                    id = token[jsonFieldName]?.ToObject<string>();
                }
                catch
                {
                    // ignore
                }

                ex.Data
                    .AddOrKeepUntyped(owner, executionOptions,
                                      "draritix-exactonline-get-classification-information-guid",
                                      id);
                ex.Data
                    .AddOrKeepUntyped(owner, executionOptions,
                                      "draritix-exactonline-get-classification-information-json-field-name",
                                      jsonFieldName);
                ex.Data
                    .AddOrKeepUntyped(owner, executionOptions,
                                      "draritix-exactonline-get-classification-information-json-token",
                                      token.ToString());

                // The bare rethrow keeps the original stack trace. All three annotations were
                // added to that same exception object.
                throw;
            }
        }

        internal int? GetDivisionCode(GlobalState owner, ExecutionOptions executionOptions, AdditionalResultInformation additionalResultInformation)
        {
            // Unboxing to int? succeeds only when the stored object is a boxed int or null. A
            // boxed long or a string makes this cast throw InvalidCastException. Comparing with
            // true turns the null from a missing information object into false, so both a null
            // argument and an absent column return null.
            return
                additionalResultInformation?.TryGetValue(DivisionCodeColumn, out var value) == true
                    ? (int?)value
                    : null;
        }

        internal string GetDivisionName(GlobalState owner, ExecutionOptions executionOptions, AdditionalResultInformation additionalResultInformation)
        {
            // The string cast returns null for a stored null and throws InvalidCastException for
            // any non-string value. The same rule holds for the other string getters below.
            return
                additionalResultInformation?.TryGetValue(DivisionNameColumn, out var value) == true
                    ? (string)value
                    : null;
        }

        internal string GetDivisionLabel(GlobalState owner, ExecutionOptions executionOptions, AdditionalResultInformation additionalResultInformation)
        {
            return
                additionalResultInformation?.TryGetValue(DivisionLabelColumn, out var value) == true
                    ? (string)value
                    : null;
        }

        internal string GetDivisionCompanyName(GlobalState owner, ExecutionOptions executionOptions, AdditionalResultInformation additionalResultInformation)
        {
            return
                additionalResultInformation?.TryGetValue(DivisionCompanyNameColumn, out var value) == true
                    ? (string)value
                    : null;
        }

        internal string GetDivisionOwnerCompanyName(GlobalState owner, ExecutionOptions executionOptions, AdditionalResultInformation additionalResultInformation)
        {
            return
                additionalResultInformation?.TryGetValue(DivisionOwnerCompanyNameColumn, out var value) == true
                    ? (string)value
                    : null;
        }

        internal string GetDivisionOwnerCompanyCode(GlobalState owner, ExecutionOptions executionOptions, AdditionalResultInformation additionalResultInformation)
        {
            return
                additionalResultInformation?.TryGetValue(DivisionOwnerCompanyCodeColumn, out var value) == true
                    ? (string)value
                    : null;
        }

        internal string GetDivisionCompanyIbanNumber(GlobalState owner, ExecutionOptions executionOptions, AdditionalResultInformation additionalResultInformation)
        {
            return
                additionalResultInformation?.TryGetValue(DivisionCompanyIbanNumberColumn, out var value) == true
                    ? (string)value
                    : null;
        }

        internal string GetDivisionCompanyCocNumber(GlobalState owner, ExecutionOptions executionOptions, AdditionalResultInformation additionalResultInformation)
        {
            return
                additionalResultInformation?.TryGetValue(DivisionCompanyCocNumberColumn, out var value) == true
                    ? (string)value
                    : null;
        }

        internal string GetDivisionCompanyWageTaxNumber(GlobalState owner, ExecutionOptions executionOptions, AdditionalResultInformation additionalResultInformation)
        {
            return
                additionalResultInformation?.TryGetValue(DivisionCompanyWageTaxNumberColumn, out var value) == true
                    ? (string)value
                    : null;
        }

        internal string GetDivisionCompanyVatNumber(GlobalState owner, ExecutionOptions executionOptions, AdditionalResultInformation additionalResultInformation)
        {
            return
                additionalResultInformation?.TryGetValue(DivisionCompanyVatNumberColumn, out var value) == true
                    ? (string)value
                    : null;
        }

        internal string GetDivisionCompanyRsinNumber(GlobalState owner, ExecutionOptions executionOptions, AdditionalResultInformation additionalResultInformation)
        {
            return
                additionalResultInformation?.TryGetValue(DivisionCompanyRsinNumberColumn, out var value) == true
                    ? (string)value
                    : null;
        }

        /// <summary>
        /// Here the stored value must be a boxed long or null, unlike the int expected for the
        /// division code. Each cast must match the type the column is filled with, or the getter
        /// throws.
        /// </summary>
        internal long? GetDivisionShortName(GlobalState owner, ExecutionOptions executionOptions, AdditionalResultInformation additionalResultInformation)
        {
            return
                additionalResultInformation?.TryGetValue(DivisionShortNameColumn, out var value) == true
                    ? (long?)value
                    : null;
        }

        internal void GetDivisionInformation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Basics.SqlExecutionStep sqlExecutionStep,
            AdditionalResultInformation additionalResultInformation,
            out int? administrationCode,
            out string administrationName,
            out string administrationLabel)
        {
            // Each column is read on its own, so a missing column sets only its own output to
            // null. A present column holding the wrong type throws on the cast.
            if (additionalResultInformation != null)
            {
                if (additionalResultInformation.TryGetValue(DivisionCodeColumn, out var divisionObject))
                {
                    administrationCode = (int?)divisionObject;
                }
                else
                {
                    administrationCode = null;
                }

                if (additionalResultInformation.TryGetValue(DivisionNameColumn, out var nameObject))
                {
                    administrationName = (string)nameObject;
                }
                else
                {
                    administrationName = null;
                }

                if (additionalResultInformation.TryGetValue(DivisionLabelColumn, out var labelObject))
                {
                    administrationLabel = (string)labelObject;
                }
                else
                {
                    administrationLabel = null;
                }
            }
            else
            {
                administrationCode = null;
                administrationName = null;
                administrationLabel = null;
            }

            // The partition fallback runs only when the metadata gave no division code. When a
            // partition is found, its name and label replace whatever the metadata supplied, even
            // if the metadata had values for them.
            if (!administrationCode.HasValue)
            {
                var (administrationPartitionStatus, administrationPartitionInfo) =
                    GetPartitionsCached(owner, executionOptions, sqlExecutionStep, false, true);

                // A failed status and a null info object are treated the same as having no
                // selection.
                string[] administrationPartitions =
                    administrationPartitionStatus.IsSuccessState() && administrationPartitionInfo != null
                        ? administrationPartitionInfo.SelectedPartitionCodes?.ToArray()
                        : null;

                // A division is picked only when exactly one partition code is selected. With zero
                // or several, the outputs stay as the metadata left them.
                var selectedAdministrationPartition =
                    administrationPartitions?.Length == 1
                        ? administrationPartitions[0]
                        : null;

                if (!string.IsNullOrEmpty(selectedAdministrationPartition))
                {
                    // The selected code is resolved against the REST provider's partition list to
                    // get its code, name and label.
                    var administrationPartitionInfo2 =
                        RestProvider
                            .GetPartitionInfo(
                                owner, executionOptions,
                                sqlExecutionStep,
                                true
                            );

                    // A selected code that is not in the partition list leaves all three outputs
                    // unchanged.
                    if (administrationPartitionInfo2 != null &&
                        administrationPartitionInfo2.Partitions.TryGet(
                            owner, executionOptions,
                            selectedAdministrationPartition, out Partition p))
                    {
                        var administrationNumberString = p.Code;

                        // Any conversion failure is wrapped in a system exception. Both the
                        // message and the added property carry the unparsed code text, with the
                        // original failure as inner exception.
                        try
                        {
                            administrationCode =
                                DataUtility
                                    .ConvertToInt32(
                                        owner, executionOptions, administrationNumberString);
                        }
                        catch (Exception ex)
                        {
                            var newEx =
                                new DraritixSystemException(
                                    owner, executionOptions,
                                    "itgeneor627",
                                    "Could not parse the division code '" + administrationNumberString
                                    + "'.",
                                    innerException: ex);

                            newEx.Data
                                .AddOrKeepUntyped(
                                    owner, executionOptions,
                                    "draritix-exact-division-number",
                                    administrationNumberString);

                            throw newEx;
                        }

                        // Name and label are assigned only after the code parses, so a parse
                        // failure never leaves a partly filled set.
                        administrationName = p.Name;
                        administrationLabel = p.Label;
                    }
                }
            }
        }

        /// <summary>
        /// Gets the Division information from the additional result information.
        /// </summary>
        /// <param name="owner">Owner of object.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="additionalResultInformation">Additional result information.</param>
        /// <returns>Customer (OwnerOrganizationId) if present.</returns>
        private Guid? GetOwnerCompanyGuid(
            GlobalState owner,
            ExecutionOptions executionOptions,
            AdditionalResultInformation additionalResultInformation)
        {
            // A missing metadata object and an absent column both give null. Callers treat that as
            // "no customer".
            if (additionalResultInformation == null)
            {
                return null;
            }

            if (additionalResultInformation.TryGetValue(DivisionOwnerCompanyGuidColumn, out var id))
            {
                // The stored object goes through the GUID conversion whatever its runtime type.
                return DataUtility.ConvertToGuid(owner, executionOptions, id);
            }

            return null;
        }

        #endregion GetClassificationInformation

        #region GetMailboxInformation

        /// <summary>
        /// Resolve mailbox information given the fully qualified domain name, which is the email address.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Step in an execution plan this method belongs to.</param>
        /// <param name="jsonFieldName">Field in the JSON token to retrieve the classification information for.</param>
        /// <param name="token">Token to read value from.</param>
        /// <param name="additionalResultInformation">Authentication classification information.</param>
        internal ExactOnlineCustomerMailbox
            GetMailboxInformation(
                GlobalState owner,
                ExecutionOptions executionOptions,
                Basics.SqlExecutionStep sqlExecutionStep,
                string jsonFieldName,
                JsonValueRef token,
                AdditionalResultInformation additionalResultInformation)
        {
            // Validated before the try block for the same reason as above: the catch writes the
            // token text and the field name.
            if (token == null)
            {
                throw
                    new DraritixSystemException(
                        owner, executionOptions,
                        "itgeneor109",
                        "Missing token.");
            }
            if (string.IsNullOrEmpty(jsonFieldName))
            {
                throw
                    new DraritixSystemException(
                        owner, executionOptions,
                        "itgeneor110",
                        "Missing JSON field name.");
            }

            // The field is read and converted before the try block so the catch can log the raw
            // text. An exception from this read or from the conversion therefore leaves without
            // the mailbox annotations.
            var tokenString =
                token[jsonFieldName]?.ToObject<string>();

            var mailboxId =
                DataUtility
                    .ConvertToGuid(
                        owner, executionOptions,
                        tokenString);

            try
            {
                // Checks run in a fixed order, each with its own error code: the mailbox GUID, the
                // customer GUID from the metadata, the customer table, the customer entry, then an
                // active division.
                if (!mailboxId.HasValue)
                {
                    throw
                        new DraritixSystemException(
                            owner, executionOptions,
                            "itgeneor061",
                            $"Could not extract mailbox ID from value '{tokenString}' contained in JSON field '{jsonFieldName}'.");
                }

                // The customer comes from the result metadata, not from the token. A mailbox value
                // with no owner company in the metadata fails here.
                var customerId =
                    GetOwnerCompanyGuid(
                        owner, executionOptions,
                        additionalResultInformation);

                if (!customerId.HasValue)
                {
                    throw
                        new DraritixSystemException(
                            owner, executionOptions,
                            "itgeneor064",
                            $"Customer ID missing on mailbox '{tokenString}'.");
                }

                if (ConnectionsById == null)
                {
                    throw
                        new DraritixSystemException(
                            owner, executionOptions,
                            "itgeneor763",
                            "Could not find customers.");
                }

                // Customers are looked up by GUID only. A customer GUID from the metadata that is
                // not in the table throws with both identifiers in the message.
                if (!ConnectionsById
                    .TryGetValue(customerId.Value, out var foundCustomer))
                {
                    throw
                        new DraritixSystemException(
                            owner, executionOptions,
                            "itgeneor070",
                            $"Could not find a customer with ID '{customerId}' used on mailbox ID '{tokenString}'.");
                }

                // The customer's first active division becomes the division context for the
                // mailbox lookup. A customer with only inactive or archived divisions fails here.
                // The message lists the division count and the first active, inactive and archived
                // division numbers to help diagnose this.
                var firstDivision =
                    foundCustomer.FirstActive;

                if (!firstDivision.HasValue)
                {
                    throw
                        new DraritixSystemException(
                            owner, executionOptions,
                            "itgeneor071",
                            $"Could not find an active division on customer with ID '{customerId}' and name '{foundCustomer.Code}' used on mailbox ID '{tokenString}'. This customer has {foundCustomer.DivisionCount:N0} divisions of which {foundCustomer.FirstActive:N0} is the first active division, {foundCustomer.FirstInactive:N0} the first inactive division and {foundCustomer.FirstArchived:N0} the first archived division.");
                }

                // Customer, mailbox and division are passed as three separate values. The division
                // is the first active one, not the division of the current result.
                return
                    mailboxes
                        .GetMailboxInformationById(
                            owner, executionOptions,
                            sqlExecutionStep,
                            this,
                            customerId.Value, mailboxId.Value,
                            firstDivision.Value
                        );
            }
            catch (Exception ex)
            {
                // These annotations are added to every failure inside the try, including the
                // checks above, before the same exception is rethrown.
                ex.Data
                    .AddOrKeepUntyped(owner, executionOptions,
                                      "draritix-exactonline-get-mailbox-information-guid",
                                      tokenString);
                ex.Data
                    .AddOrKeepUntyped(owner, executionOptions,
                                      "draritix-exactonline-get-mailbox-information-json-field-name",
                                      jsonFieldName);
                ex.Data
                    .AddOrKeepUntyped(owner, executionOptions,
                                      "draritix-exactonline-get-mailbox-information-json-token",
                                      token.ToString());

                throw;
            }
        }

        #endregion GetFormat

        #region GetDatabaseDataTypeComplete

        /// <summary>
        /// Get data type of field.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Step in an execution plan this method belongs to.</param>
        /// <param name="field">Field</param>
        /// <returns>Data type</returns>
        public string GetDatabaseDataTypeComplete(
            GlobalState owner, ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DatabaseColumn field)
        {
            // Column types are resolved entirely by the REST provider.
            return RestProvider.GetDatabaseDataTypeComplete(
                owner, executionOptions,
                sqlExecutionStep,
                field);
        }

        #endregion GetDatabaseDataTypeComplete

        #region AddProviderPropertiesToException

        /// <summary>
        /// Adds exception information from underlying data providers to the current exception.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Step in an execution plan this method belongs to.</param>
        /// <param name="executionStatistics">Execution statistics.</param>
        /// <param name="ex">Current exception.</param>
        public void AddProviderPropertiesToException(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ExecutionStatistics executionStatistics,
            Exception ex)
        {
            // These first three steps run outside the try below, so a failure in them reaches the
            // caller and is not traced.
            AddProviderProperties(
                owner, executionOptions,
                ex);

            GenericProvider.AddFeaturesToException(
                owner, executionOptions,
                ex,
                DataContainerAliasNotNull,
                this);

            // Skipped entirely when there are no provider attributes.
            ProviderAttributes?
                .AddProviderAttributesToException(
                    owner, executionOptions,
                    sqlExecutionStep,
                    ex);

            // Everything below is best effort. Annotating an exception must never throw a new one
            // over the exception being annotated, so every failure here is only traced.
            try
            {
                IEnumerable<IConnectionDataProvider> providers;

                // Enumeration failures are caught on their own so they are traced under a separate
                // code. The loop then runs over an empty sequence instead.
                try
                {
                    providers = EnumerateEnabledProviders(owner, executionOptions);
                }
                catch (Exception enumerationException)
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception when writing provider attribute properties to an exception. Exception: {enumerationException}; original exception: {ex}", "itgeneor766");

                    providers = Enumerable.Empty<IConnectionDataProvider>();
                }

                // A failure in any one provider leaves the loop and lands in the outer catch, so
                // providers after it add nothing. The outer catch only traces, so the exception
                // being annotated is never replaced.
                foreach (var provider in providers)
                {
                    provider
                        .AddProviderPropertiesToException(
                            owner, executionOptions, 
                            sqlExecutionStep, 
                            executionStatistics,
                            ex);
                }
            }
            catch (Exception exc)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception when writing provider attribute properties to an exception. Exception: {exc}; original exception: {ex}", "itgeneor828");
            }
        }

        #endregion AddProviderPropertiesToException

        #region RegisterSessionIO

        /// <summary>
        /// Non connection registrations including cache information.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Step in an execution plan this method belongs to.</param>
        /// <param name="action">Name of the action</param>
        /// <param name="ioStart">Time of start of well-defined I/O action</param>
        /// <param name="ioPreparationTime">Time preparation of well-defined I/O action</param>
        /// <param name="ioExecutionTime">Time execution of well-defined I/O action</param>
        /// <param name="ioWaitTime">Additional time of well-defined I/O action</param>
        /// <param name="ioTotalTime">Time total of well-defined I/O action</param>
        /// <param name="serverSideCached">Wheter the provider cached the result of this request</param>
        /// <param name="dataLocationCode">Code of data location</param>
        /// <param name="dataSecurityCode">Code of data security</param>
        /// <param name="containerCode">Code of container</param>
        /// <param name="container">Container</param>
        /// <param name="n">Number of rows affected.</param>
        /// <param name="o">Number of rows read.</param>
        /// <param name="p">Shared run identifier.</param>
        /// <param name="q">Run identifier.</param>
        /// <param name="s">Final definition of the object being retrieved.</param>
        /// <param name="concurrentActionsContext">For storing provider concurrency information.</param>
        /// <param name="argument">Argument of the I/O</param>
        /// <param name="argumentType">Type of the argument</param>
        /// <param name="alias">Alias of the object</param>
        /// <param name="objectProvider">Provider of the object</param>
        /// <param name="objectType">Type of the object</param>
        /// <param name="parameters">Parameters used in the operation</param>
        /// <param name="partition">Target partition</param>
        /// <param name="executionStatistics">Execution statistics to update</param>
        /// <param name="asynchronous">Run asynchronously</param>
        /// <param name="expectedResults">Additional results are expected</param>
        /// <param name="continuation">Continuation of a previously started run</param>
        /// <param name="correlationId">Correlation identifier from the external system</param>
        /// <param name="publishApiChanges">When an API call is made in this step. Must it be higher than the stored value (false)? Is it allowed to be the same (true)? null for do not check.</param>
        /// <param name="publishDataChanges">When a modification is made in this step. Must it be higher than the stored value (false)? Is it allowed to be the same (true)? null for do not check.</param>
        /// <returns>Logged session I/O</returns>
        public LoggedSessionIO RegisterSessionIO(GlobalState owner, ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep,
                                                        string action,
                                                        DateTime ioStart, double ioPreparationTime, double ioExecutionTime, double ioWaitTime, double ioTotalTime,
                                                        bool serverSideCached,
                                                        string dataLocationCode,
                                                        string dataSecurityCode,
                                                        string containerCode,
                                                        string container,
                                                        long? n, long? o,
                                                        int p, long? q,
                                                        ObjectDefinition? s, ConcurrentActionsContext concurrentActionsContext,
                                                        string argument,
                                                        bool? argumentType,
                                                        string alias,
                                                        string objectProvider,
                                                        string objectType,
                                                        ParameterList? parameters,
                                                        string partition,
                                                        Data.ExecutionStatistics executionStatistics,
                                                        bool asynchronous,
                                                        bool expectedResults,
                                                        bool continuation,
                                                        string correlationId,
                                                        bool? publishApiChanges,
                                                        bool? publishDataChanges)
        {
            // All arguments are forwarded in the same order. Several neighbours share types (n, o
            // and q are long?, and the timing values are all double), so a swap would still
            // compile while logging wrong figures.
            return
                RestProvider
                    .RegisterSessionIO(
                        owner, executionOptions,
                        sqlExecutionStep,
                        action,
                        ioStart, ioPreparationTime, ioExecutionTime, ioWaitTime, ioTotalTime,
                        serverSideCached,
                        dataLocationCode,
                        dataSecurityCode,
                        containerCode,
                        container,
                        n, o, p, q, s, concurrentActionsContext, 
                        argument, 
                        null, // the data container's alias: the REST provider's own (the current form has no place for argumentType)
                        alias, 
                        objectProvider, 
                        objectType, 
                        parameters, 
                        partition, 
                        executionStatistics,
                        asynchronous,
                        expectedResults,
                        continuation,
                        correlationId,
                        publishApiChanges,
                        publishDataChanges
                        );
        }

        #endregion RegisterSessionIO

        #region BeginSessionIO

        /// <summary>
        /// Register I/O.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Step in an execution plan this method belongs to.</param>
        /// <param name="action">Name of the action</param>
        /// <param name="ioStart">Time of start of well-defined I/O action</param>
        /// <param name="dataLocationCode">Code of data location</param>
        /// <param name="dataSecurityCode">Code of data security</param>
        /// <param name="objectDefinition">Final definition of the object being retrieved. If <c>null</c>, schema or nullability may have been adjusted.</param>
        /// <param name="concurrentActionsContext">For storing provider concurrency information.</param>
        /// <param name="argument">Argument of the I/O</param>
        /// <param name="argumentType">Type of the argument</param>
        /// <param name="alias">Alias of the object</param>
        /// <param name="objectProvider">Provider of the object</param>
        /// <param name="objectType">Type of the object</param>
        /// <param name="parameters">Parameters used in the operation</param>
        /// <param name="partition">Target partition</param>
        /// <param name="executionStatistics">Execution statistics to update.</param>
        /// <returns>IO scope to be disposed when finished.</returns>
        public SessionIOScope BeginSessionIO(
            GlobalState owner, ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep,
            string action,
            DateTime ioStart,
            string dataLocationCode,
            string dataSecurityCode,
            ObjectDefinition objectDefinition, 
            ConcurrentActionsContext concurrentActionsContext,
            string argument,
            bool? argumentType,
            string alias,
            string objectProvider,
            string objectType,
            ParameterList? parameters,
            string partition,
            Data.ExecutionStatistics executionStatistics)
        {
            // Forwarded as is. The returned scope belongs to the REST provider and must be
            // disposed by the caller when the I/O finishes.
            return
                RestProvider
                    .BeginSessionIO(
                        owner, executionOptions, sqlExecutionStep,
                        action,
                        dataLocationCode,
                        partition,
                        objectDefinition, 
                        alias,
                        parameters,
                        executionStatistics); // the current form of GenericProvider: it starts the I/O now and has no place for the codes, context, argument and object provider and type of this form
        }

        #endregion BeginSessionIO

        #region RegisterSessionIOStatistics

        /// <summary>
        /// Register I/O statistisch
        /// </summary>
        public void RegisterSessionIOStatistics(GlobalState owner, ExecutionOptions executionOptions,
                                                       string action,
                                                       DateTime ioStart, double ioTotalTime,
                                                       long? n, long? o,
                                                       int p, long? q,
                                                       string partition)
        {
            // Forwarded as is, with the same positional rule as RegisterSessionIO.
            RestProvider
                .RegisterSessionIOStatistics(
                    owner, executionOptions,
                    action,
                    ioStart, ioTotalTime,
                    n, o,
                    p, q,
                    partition);
        }

        #endregion RegisterSessionIOStatistics

        #region OAuthFlowEvents

        /// <summary>
        /// Gets the OAuth token flow events.
        /// </summary>
        OAuthFlowEvents IDataProvider.OAuthFlowEvents => oauthFlowEvents;

        #endregion OAuthFlowEvents

        #endregion IDataProvider

        #region ISupportsOAuth

        #region GetOAuthInformation

        /// <summary>
        /// Gets the OAuth information.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Step in an execution plan this method belongs to.</param>
        /// <param name="database">Database reference at the moment of activation.</param>
        /// <param name="dataContainer">Container of data inside the provider -- the next basic tier in the 'Container/schema/table' hierarchy of the SQL language.</param>
        /// <param name="state">State, often computer to verify nothing changed since first calling the authentication service.</param>
        /// <param name="redirectUri"></param>
        /// <param name="ignoreDecryptionErrors">Whether to ignore decryption errors while extracting credentials.</param>
        /// <param name="useApplicationIfAvailable">Whether to use application credentials even if not requested.</param>
        /// <param name="decryptionErrorsOccurred">Set to <c>true</c> when decryption errors occurred.</param>
        /// <returns>OAuth information service specific to this provider.</returns>
        OAuthInformation ISupportsOAuth.GetOAuthInformation(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
            SerializableDatabase database, DataContainer dataContainer, string state, 
            string redirectUri, bool ignoreDecryptionErrors, bool useApplicationIfAvailable, 
            out bool decryptionErrorsOccurred)
        {
            // Decryption errors are reported through the out argument exactly as the REST provider
            // sets them.
            OAuthInformation oAuthInformation =
                RestProvider
                    .GetOAuthInformation(
                        owner, executionOptions, sqlExecutionStep,
                        database, dataContainer, 
                        state, redirectUri, 
                        ignoreDecryptionErrors, useApplicationIfAvailable,
                        out decryptionErrorsOccurred);

            // The information is returned with ProviderName set to this provider's Name. A null
            // result is passed through without change.
            if (oAuthInformation != null)
            {
                oAuthInformation.ProviderName = Name;
            }

            return oAuthInformation;
        }

        #endregion GetOAuthInformation

        #region GetClientId

        /// <summary>
        /// Gets the OAuth client ID.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Execution step</param>
        /// <returns>OAuth client ID if present or <c>null</c> when not present.</returns>
        string ISupportsOAuth.GetClientId(GlobalState owner, ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep)
        {
            // The lookup below needs both the database and the data container. Without either,
            // null is returned and the REST provider is not called.
            if (Database == null)
            {
                return null;
            }

            if (DataContainer == null)
            {
                return null;
            }

            // No state or redirect URI is passed, decryption errors are not ignored, and
            // application credentials may be used. The decryption-error flag is discarded; only
            // the client ID is used.
            var oAuthInformation =
                RestProvider
                    .GetOAuthInformation(
                        owner, executionOptions, sqlExecutionStep,
                        Database, DataContainer,
                        null, null, false, true, out var decErrors);

            return oAuthInformation?.ClientId;
        }

        #endregion GetClientId

        #region GetRedirectUri

        /// <summary>
        /// Gets the OAuth redirect URL.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Execution step</param>
        /// <returns>OAuth redirect URI if present or <c>null</c> when not present.</returns>
        string ISupportsOAuth.GetRedirectUrl(GlobalState owner, ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep)
        {
            // Same preconditions as GetClientId: no database or no container gives null without a
            // REST call.
            if (Database == null)
            {
                return null;
            }

            if (DataContainer == null)
            {
                return null;
            }

            // Same arguments as GetClientId, so both read the same information. Here only the
            // redirect URL is returned.
            var oAuthInformation =
                RestProvider
                    .GetOAuthInformation(
                        owner, executionOptions, sqlExecutionStep,
                        Database, DataContainer,
                        null, null, false, true, out var decErrors);

            return oAuthInformation?.RedirectUrl;
        }

        #endregion GetRedirectUri

        /// <summary>
        /// gets the OAuth token from connection or environment properties.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Step in an execution plan this method belongs to.</param>
        /// <param name="database">Database reference at the moment of activation.</param>
        /// <param name="dataContainer">Data container (tenant).</param>
        /// <param name="credentials">Credentials linked to token to retrieve; <c>null</c> groups or(after previous attempts) existing credentials.</param>
        /// <param name="ignoreDecryptionErrors">Whether to ignore decryption errors while extracting credentials.</param>
        /// <param name="decryptionErrorsOccurred">Set to <c>true</c> whenever a decryption error occurred.</param>
        /// <returns>OAuth token or <c>null</c> during the authentication process.</returns>
        OAuthToken ISupportsOAuth.GetOAuthToken(
            GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SerializableDatabase database, DataContainer dataContainer, Credentials? credentials,
            bool ignoreDecryptionErrors,
            out bool decryptionErrorsOccurred)
        {
            // Forwarded unchanged, including the null-credentials case and the decryption-error
            // flag.
            return
                ((ISupportsOAuth)RestProvider)
                    .GetOAuthToken(
                        owner, executionOptions, sqlExecutionStep,
                        database, dataContainer, credentials,
                        ignoreDecryptionErrors,
                        out decryptionErrorsOccurred);
        }

        /// <summary>
        /// Sets the OAuth token.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Step in an execution plan this method belongs to.</param>
        /// <param name="token">Token</param>
        void ISupportsOAuth.SetOAuthToken(GlobalState owner, ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, OAuthToken token)
        {
            // A non-null token is handed on together with the execution step.
            if (token != null)
            {
                RestProvider.SetOAuthToken(owner, executionOptions, sqlExecutionStep, token);
            }
            else
            {
                // A null token clears both the access token and the refresh token, so neither
                // stays on the REST connection.
                RestProvider.SetOAuthToken(owner, executionOptions, (OAuthToken)null);
                RestProvider.SetOAuthRefreshToken(owner, executionOptions, null);
            }
        }

        /// <summary>
        /// Returns whether the OAuth token from exact is available.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Step in an execution plan this method belongs to.</param>
        /// <returns>Whether the OAuth token from exact is available.</returns>
        internal bool HasOAuthToken(GlobalState owner, ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep)
        {
            // True only while the REST connection holds a token.
            return RestProvider.GetOAuthToken(owner, executionOptions) != null;
        }

        /// <summary>
        /// Gets the OAuth token exact has.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <returns>OAuth token that was set before.</returns>
        OAuthToken ISupportsOAuth.GetOAuthToken(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Null when there is no REST connection, as well as when it holds no token.
            return RestProvider?.GetOAuthToken(owner, executionOptions);
        }

        #endregion ISupportsOAuth

        #region GetAnonymizedCurrentConnectionString

        /// <summary>
        /// Gets the anonymized connection string as can be found belonging to the global variables.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Step in an execution plan this method belongs to.</param>
        public string GetAnonymizedCurrentConnectionString(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Only the data container id is returned. No other part of the connection settings
            // appears in the result.
            return DataContainerId;
        }

        #endregion GetAnonymizedCurrentConnectionString

        #region IDocumenManagement

        /// <summary>
        /// Whether opening of documents is possible using the current (set of) providers.
        /// </summary>
        /// <returns><c>true</c> when ready; <c>false</c> otherwise.</returns>
        public bool CanOpenDocuments(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The license is checked first, and && short-circuits, so the REST connection is not
            // asked when the module is unlicensed.
            return
                LicenseUtility.IsModuleLicensed(owner, executionOptions, "AllowDmsOpenFile")
                && RestProvider.CanOpenDocuments(owner, executionOptions);
        }

        /// <summary>
        /// Whether saving of documents is possible using the current (set of) providers.
        /// </summary>
        /// <returns><c>true</c> when supported; <c>false</c> otherwise.</returns>
        public bool CanSaveDocuments(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Saving uses its own save-file license, separate from the open-file license used for
            // opening.
            return
                LicenseUtility.IsModuleLicensed(owner, executionOptions, "AllowDmsSaveFile")
                && RestProvider.CanSaveDocuments(owner, executionOptions);
        }


        /// <summary>
        /// Whether opening of templates is possible using the current (set of) providers.
        /// </summary>
        /// <returns><c>true</c> when supported; <c>false</c> otherwise.</returns>
        public bool CanOpenTemplates(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Templates share the open-file license with documents. Withdrawing that license
            // disables both.
            return
                LicenseUtility.IsModuleLicensed(owner, executionOptions, "AllowDmsOpenFile")
                && RestProvider.CanOpenTemplates(owner, executionOptions);
        }

        #endregion IsSchemaUsedInFullQualifiedName

        #region GetReservedWords

        /// <summary>
        /// Provides all words that cannot be used in identifiers, e.g. table or provider names.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Step in an execution plan this method belongs to.</param>
        /// <returns>List of reserved words in UPPERCASE.</returns>
        public HashSet<string> GetReservedWords(
            GlobalState owner, ExecutionOptions executionOptions, 
            SqlExecutionStep sqlExecutionStep)
        {
            return
                RestProvider
                    .GetReservedWords(owner, executionOptions, sqlExecutionStep);
        }

        #endregion GetReservedWords

        #region GetSqlVocabulary

        /// <summary>
        /// Provides all vocabulary and implementation details about SQL.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <param name="sqlExecutionStep">Step in an execution plan this method belongs to.</param>
        /// <returns>Instance of class SqlFormatting containing the information.</returns>
        public SqlVocabulary GetSqlVocabulary(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            return null;
        }

        /// <summary>
        /// Gets the users language code. Mostly <c>nl-NL</c> or <c>en</c>.
        /// </summary>
        /// <param name="owner">Owner of requests and child objects.</param>
        /// <param name="executionOptions">How to execute, e.g. culture.</param>
        /// <returns>The users language settings. Defaulted to <c>nl</c> when unknown.</returns>
        public string GetUserLanguageCode(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Falls back to "nl" both when there is no REST connection and when it reports no
            // language code.
            return RestProvider?.GetUserLanguageCode(owner, executionOptions) ?? "nl";
        }
        #endregion IsColumnIndexable
    }
#pragma warning restore 1591
#nullable restore
}
