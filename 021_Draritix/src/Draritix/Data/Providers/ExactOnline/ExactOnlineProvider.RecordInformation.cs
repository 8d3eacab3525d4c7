/*
 * Resolves per-record details for the provider's query results. It maps a requested entity name to
 * exactly one object definition, and turns a record's JSON token and per-row additional
 * information into a general ledger account, account classification, mailbox, division details or
 * a documents viewer address. Division facts are read from fixed keys of the row's additional
 * information; when the division code is absent there, the division details method falls back to
 * the single selected partition. Lookups by GUID go to the glAccounts, accountClassifications and
 * mailboxes members, with this provider passed along. Failures inside the record helpers are
 * rethrown after the field name, the raw GUID text and the compact JSON of the token are attached
 * to the exception's Data.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Text;

using Draritix.Basics;


using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Exact Online provider.
/// </summary>
public partial class ExactOnlineProvider :
    IConnectionDataProvider,
    IDataProvider,
    DrabeDexProvider,
    IBasicProviderInfo,
    IDmlProvider,
    ISupportsOAuth,
    IDocumentManagement
{
    /// <summary>
    /// Finds the one combined object definition whose name matches the full qualified name of the
    /// incoming entity fields. It then hands back a clone of those fields renamed to the
    /// definition's own full qualified name. The method throws when the name is unknown, matches
    /// more than one definition, or when the fields are not a DynamicEntityFieldCollection. So the
    /// out parameter is only set on the single path that returns.
    /// </summary>
    [Obfuscation(Feature = "renaming", Exclude = true)]
    private CombinedObjectDefinition GetObjectMetadataForCall(
        GlobalState            owner,
        ExecutionOptions       executionOptions,
        SqlExecutionStep       sqlExecutionStep,
        EntityFieldCollection  entityFields,
        out EntityFieldCollection? correctedEntityFields)
    {
        var fullQualifiedName = entityFields.FullQualifiedName;

        var dataContainerMetadata = GetDataContainerMetadata(
            owner,
            executionOptions,
            sqlExecutionStep);

        // The lookup runs against the data container metadata fetched just above for the same
        // owner, options and step. A null result means the name is not known at all.
        var correctedEntityFields2 = dataContainerMetadata.GetObjectDefinitionsByName(
            owner,
            executionOptions,
            fullQualifiedName);

        if (correctedEntityFields2 == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor003",
                $"Object metadata could not be retrieved for '{fullQualifiedName}'.");
        }

        // The result is materialized once so that the count check and the read of the first
        // element below do not enumerate the lookup twice.
        var combinedObjectDefinitions = correctedEntityFields2.ToArray();

        // More than one match is treated as an ambiguous identifier. This is reported as a
        // ValidationException rather than a system exception. The tip text listing the candidate
        // full names is only added when that joined list is not empty.
        if (combinedObjectDefinitions.Length > 1)
        {
            var combinedObjectDefinitionTypeNames =
                StringifyFormat.JoinNull(
                    ", ",
                    combinedObjectDefinitions.Select(c => c.ObjectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep))
                );

            throw new ValidationException(
                owner,
                executionOptions,
                "itgeneor004",
                StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_par1"),
                    fullQualifiedName),
                    String.IsNullOrEmpty(combinedObjectDefinitionTypeNames) ? string.Empty : StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_identifier_ambiguous_tip_par1"), combinedObjectDefinitionTypeNames),
                    null,
                    fullQualifiedName);
        }

        // First() throws InvalidOperationException on an empty array. So the null check below only
        // covers a null element in a non-empty result.
        var combinedObjectDefinition = combinedObjectDefinitions.First();

        if (combinedObjectDefinition == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor005",
                $"No object metadata for '{fullQualifiedName}'.");
        }

        // The incoming collection is cloned and only the clone is renamed, so the caller's object
        // keeps its original full qualified name. Any other collection type cannot be renamed and
        // is rejected.
        if (entityFields is DynamicEntityFieldCollection entityFields2)
        {
            var correctedEntityFields3 = (DynamicEntityFieldCollection) entityFields2.Clone(
                owner,
                executionOptions);

            // The clone takes the name as the definition reports it for this execution step. For
            // example, a request by a short or differently written name comes back carrying the
            // definition's full name.
            correctedEntityFields3.SetFullQualifiedName(
                combinedObjectDefinition.ObjectDefinition.GetFullQualifiedName(
                    owner,
                    executionOptions,
                    sqlExecutionStep));

            correctedEntityFields = correctedEntityFields3;
        }
        else
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor007",
                "Incoming entity fields are not dynamic and can't be altered.");
        }

        return combinedObjectDefinition;
    }

    /// <summary>
    /// Which other table should be used to loading so that we retrieve the metadata
    /// indicating <see cref="IDataProvider.RequiresTrickleLoading"/> correctly for
    /// the table requested?
    ///
    /// Returns null when the current table can be used for trickle loading metadata.
    /// </summary>
    public string? GetDeviatingTableForTrickleLoading(
        GlobalState        owner,
        ExecutionOptions   executionOptions,
        string             fullQualifiedName)
    {
        // Asks each child connection in the order GetConnections yields them. The first non-empty
        // answer wins, and the later connections are not asked.
        foreach (var childDataProvider in GetConnections(owner, executionOptions))
        {
            var deviatingTable = childDataProvider.GetDeviatingTableForTrickleLoading(
                owner,
                executionOptions, 
                fullQualifiedName);

            if (!string.IsNullOrEmpty(deviatingTable))
            {
                return deviatingTable;
            }
        }

        // Null is also returned when there are no connections, or when every connection returned
        // null or an empty string.
        return null;
    }

    internal void ResetDataContainerMetadataAndFireEvent(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        SqlExecutionStep  sqlExecutionStep)
    {
        // The event is fired only after the reset returns. If the reset throws, no
        // ResetDataContainerMetadata event is raised.
        ResetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);

        // The event context carries this provider's data container alias and provider name, so
        // listeners can tell which container was reset.
        var ec = new EventContext
            {
                DataContainerAlias = DataContainerAlias,
                ProviderName = Name
            }
            ;

        Manager.FireEvent(owner, executionOptions, sqlExecutionStep, "itgengpr064", EventType.ResetDataContainerMetadata, ec, null);
    }

    /// <summary>
    /// Reads the GUID stored in JSON field name of the record and returns that account's
    /// information for the record's division. It returns null when the row carries no division. It
    /// throws when the GUID is absent, using a more detailed error key for transaction line tables.
    /// </summary>
    internal ExactOnlineDivisionGlAccount? GetGlAccountInformation(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        string            name,
        JToken?           jToken,
        AdditionalResultInformation? rowAdditionalResultInformation,
        ObjectDefinition  od,
        SqlExecutionStep  sqlExecutionStep)
    {
        if (jToken == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor107",
                "Missing token.");
        }

        if (string.IsNullOrEmpty(name))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor108",
                "Missing JSON field name.");
        }

        try
        {
            // The explicit Newtonsoft conversion yields null both when the field is absent and
            // when it holds a JSON null. Both cases end up in the missing-account branch below.
            var glAccountGuid = (Guid?)jToken[name];

            if (!glAccountGuid.HasValue)
            {
                // For the two transaction line tables, the method checks which companion fields
                // are also empty. This picks an error key that tells the combinations apart.
                if ("TransactionLines" == od.TableName || "TransactionLinesBulk" == od.TableName)
                {
                    var glAccountCode = jToken["GLAccountCode"]?.Value<string>();
                    var glAccountDescription = jToken["GLAccountDescription"]?.Value<string>();
                    var createdAt = jToken["Created"]?.Value<string>();

                    // Try to get an idea what is missing.
                    int cn = 0;
                    // missingCount counts only the companion fields. So the message's number
                    // excludes the account itself: with code and description empty it reads 2.
                    int missingCount = 0;

                    if (string.IsNullOrEmpty(glAccountCode))
                    {
                        cn +=  1;
                        missingCount++;
                    }

                    if (string.IsNullOrEmpty(glAccountDescription))
                    {
                        cn +=  2;
                        missingCount++;
                    }

                    if (string.IsNullOrEmpty(createdAt))
                    {
                        cn +=  4;
                        missingCount++;
                    }

                    string key;

                    // The three flags form a bit mask: code adds 1, description adds 2, created
                    // adds 4. For example, an empty code and an empty created date give 1 + 4 = 5,
                    // so key itgeneor180. With all three present the value is 0 and key
                    // itgeneor175 still marks the missing account.
                    switch (cn)
                    {
                        case 0:
                            key = "itgeneor175";
                            break;

                        case 1:
                            key = "itgeneor176";
                            break;

                        case 2:
                            key = "itgeneor177";
                            break;

                        case 3:
                            key = "itgeneor178";
                            break;

                        case 4:
                            key = "itgeneor179";
                            break;

                        case 5:
                            key = "itgeneor180";
                            break;

                        case 6:
                            key = "itgeneor181";
                            break;

                        case 7:
                            key = "itgeneor182";
                            break;

                        default:
                            key = "itgeneor183";
                            break;
                    }

                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        key,
                        $"The General Ledger account and at least {missingCount:N0} other crucial elements are missing in a record of table '{od.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.",
                        "Please contact Exact Online support and have them file a bug report to have it fixed. The details are available for Exact support in question 01825576.");
                }

                // Any other table gets a single generic key, whatever else is missing from the
                // record.
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgeneor174",
                    $"The GL account is missing in a record of table '{od.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep)}'.");
            }

            // Without a DIVISION entry in the row's additional information, no account is looked
            // up and the result is null instead of an error.
            var divisionCode = GetRecordDivision(
                owner,
                executionOptions,
                rowAdditionalResultInformation);

            if (divisionCode == null)
            {
                return null;
            }

            // The account lookup is keyed by division code plus account GUID. This provider is
            // passed along for any loading that the lookup needs.
            return
                glAccounts.GetGlAccountInformationById(
                    owner,
                    executionOptions,
                    this,
                    divisionCode.Value,
                    glAccountGuid.Value,
                    sqlExecutionStep);
        }
        catch (Exception ex)
        {
            // The catch also sees the exceptions thrown inside the try above, so those carry the
            // diagnostic entries as well.
            string? glAccountGuidText = null;

            // Reading the field again is wrapped separately so that a second failure cannot
            // replace the exception being annotated.
            try
            {
                glAccountGuidText = jToken[name]?.Value<string>();
            } catch {}

            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-exactonline-get-glaccount-information-guid",
                glAccountGuidText);

            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-exactonline-get-glaccount-information-json-field-name",
                name);

            // The token is serialized without indentation, so the whole record fits on one line in
            // the exception data.
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-exactonline-get-glaccount-information-json-token",
                jToken.ToString(Formatting.None));
            
            // A bare rethrow keeps the original stack trace and exception type, now with the extra
            // Data entries.
            throw;
        }
    }

    /// <summary>
    /// Builds a viewer address from the record's EntryID and Document GUIDs plus the row's
    /// division. It returns null as soon as either GUID is absent or does not convert.
    /// </summary>
    internal string? GetDisplayDocumentsUrl(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        SqlExecutionStep  sqlExecutionStep,
        JToken?           jToken,
        AdditionalResultInformation? rowAdditionalResultInformation,
        ObjectDefinition  od)
    {
        if (jToken == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor184",
                "Missing token.");
        }

        try
        {
            // Both identifiers are read as text and converted here, so a missing field and an
            // unconvertible value lead to the same null result.
            var entryIdText = jToken["EntryID"]?.Value<string>();
            var entryId = DataUtility.ConvertToGuid(owner, executionOptions, entryIdText);

            if (entryId == null)
            {
                return null;
            }

            var documentIdText = jToken["Document"]?.Value<string>();
            var documentId = DataUtility.ConvertToGuid(owner, executionOptions, documentIdText);

            if (documentId == null)
            {
                return null;
            }

            var divisionCode = GetRecordDivision(
                owner,
                executionOptions,
                rowAdditionalResultInformation);

            // The address is a fixed base followed by three query parameters. The GUIDs are
            // appended in the default hyphenated form. When the row has no division, the
            // division_code value is left empty, because appending a null int? adds nothing.
            StringBuilder sb = new(128);
            sb.Append("https://app.reports.example/current/eol/nl/Preset?preset=gmr-eol-txn-documents");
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
            // Only the compact JSON of the record is attached here before the exception is
            // rethrown unchanged.
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-exactonline-get-display-documents-url-json-token",
                jToken.ToString(Formatting.None));
            
            throw;
        }
    }

    /// <summary>
    /// Works like the GL account lookup, but a missing classification GUID is not an error. Either
    /// a missing GUID or a missing division simply yields null.
    /// </summary>
    internal ExactOnlineDivisionAccountClassification? GetClassificationInformation(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        string            name,
        JToken?           jToken,
        AdditionalResultInformation? rowAdditionalResultInformation,
        ObjectDefinition  od,
        SqlExecutionStep  sqlExecutionStep)
    {
        if (jToken == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor315",
                "Missing token.");
        }

        if (string.IsNullOrEmpty(name))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor316",
                "Missing JSON field name.");
        }

        try
        {
            // Absent fields and JSON nulls both convert to null. A value that cannot be read as a
            // GUID throws and is annotated in the catch below.
            var classificationGuid = (Guid?)jToken[name];

            var divisionCode = GetRecordDivision(
                owner,
                executionOptions,
                rowAdditionalResultInformation);

            // The lookup needs both keys. For example, a record with a classification GUID but a
            // row without DIVISION returns null without any lookup.
            if (classificationGuid != null
                 && divisionCode != null)
            {
                return
                    accountClassifications.GetAccountClassificationInformationById(
                        owner,
                        executionOptions,
                        this,
                        divisionCode.Value,
                        classificationGuid.Value,
                        sqlExecutionStep);
            }

            return null;
        }
        catch (Exception ex)
        {
            string? classificationGuidText = null;

            try
            {
                classificationGuidText = jToken[name]?.Value<string>();
            } catch {}

            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-exactonline-get-classification-information-guid",
                classificationGuidText);

            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-exactonline-get-classification-information-json-field-name",
                name);

            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-exactonline-get-classification-information-json-token",
                jToken.ToString(Formatting.None));

            throw;
        }
    }

    /// <summary>
    /// Reads the division code that the row's additional information carries under DIVISION. Null
    /// is returned when the key is absent.
    /// </summary>
    internal int? GetRecordDivision(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        AdditionalResultInformation rowAdditionalResultInformation)
    {
        if (rowAdditionalResultInformation.TryGetValue("DIVISION", out var division))
        {
            // This unboxing cast succeeds only for a boxed int or null. A value stored as long or
            // string throws InvalidCastException.
            return (int?) division;
        }

        return null;
    }

    /// <summary>
    /// Each getter from here on reads one fixed key of the row's additional information and returns
    /// null when the key is absent. The cast throws when a stored value is not a string.
    /// </summary>
    internal string? GetRecordDivisionName(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        AdditionalResultInformation rowAdditionalResultInformation)
    {
        if (rowAdditionalResultInformation.TryGetValue("DIVISIONNAME", out var name))
        {
            return (string?) name;
        }

        return null;
    }

    internal string? GetRecordDivisionLabel(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        AdditionalResultInformation rowAdditionalResultInformation)
    {
        if (rowAdditionalResultInformation.TryGetValue("DIVISIONLABEL", out var label))
        {
            return (string?) label;
        }

        return null;
    }

    internal string? GetRecordDivisionCompanyName(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        AdditionalResultInformation rowAdditionalResultInformation)
    {
        if (rowAdditionalResultInformation.TryGetValue("DIVISIONCOMPANYNAME", out var divisionCompanyName))
        {
            return (string?) divisionCompanyName;
        }

        return null;
    }

    internal string? GetRecordDivisionOwnerCompanyName(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        AdditionalResultInformation rowAdditionalResultInformation)
    {
        if (rowAdditionalResultInformation.TryGetValue("DIVISIONOWNERCOMPANYNAME", out var ownerCompanyName))
        {
            return (string?) ownerCompanyName;
        }

        return null;
    }

    internal string? GetRecordDivisionOwnerCompanyCode(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        AdditionalResultInformation rowAdditionalResultInformation)
    {
        if (rowAdditionalResultInformation.TryGetValue("DIVISIONOWNERCOMPANYCODE", out var ownerCompanyCode))
        {
            return (string?) ownerCompanyCode;
        }

        return null;
    }

    internal string? GetRecordDivisionCompanyIbanNumber(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        AdditionalResultInformation rowAdditionalResultInformation)
    {
        if (rowAdditionalResultInformation.TryGetValue("DIVISIONCOMPANYIBANNUMBER", out var ibanNumber))
        {
            return (string?) ibanNumber;
        }

        return null;
    }

    internal string? GetRecordDivisionCompanyCocNumber(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        AdditionalResultInformation rowAdditionalResultInformation)
    {
        if (rowAdditionalResultInformation.TryGetValue("DIVISIONCOMPANYCOCNUMBER", out var cocNumber))
        {
            return (string?) cocNumber;
        }

        return null;
    }

    internal string? GetRecordDivisionCompanyWageTaxNumber(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        AdditionalResultInformation rowAdditionalResultInformation)
    {
        if (rowAdditionalResultInformation.TryGetValue("DIVISIONCOMPANYWAGETAXNUMBER", out var wageTaxNumber))
        {
            return (string?) wageTaxNumber;
        }

        return null;
    }

    internal string? GetRecordDivisionCompanyVatNumber(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        AdditionalResultInformation rowAdditionalResultInformation)
    {
        if (rowAdditionalResultInformation.TryGetValue("DIVISIONCOMPANYVATNUMBER", out var vatNumber))
        {
            return (string?) vatNumber;
        }

        return null;
    }

    internal string? GetRecordDivisionCompanyRsinNumber(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        AdditionalResultInformation rowAdditionalResultInformation)
    {
        if (rowAdditionalResultInformation.TryGetValue("DIVISIONCOMPANYRSINNUMBER", out var rsinNumber))
        {
            return (string?) rsinNumber;
        }

        return null;
    }

    /// <summary>
    /// Unlike the neighbouring getters this one returns long?. The stored value must therefore be a
    /// boxed long or null for the cast to succeed.
    /// </summary>
    internal long? GetRecordDivisionShortName(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        AdditionalResultInformation rowAdditionalResultInformation)
    {
        if (rowAdditionalResultInformation.TryGetValue("DIVISIONSHORTNAME", out var shortName))
        {
            return (long?) shortName;
        }

        return null;
    }

    /// <summary>
    /// Fills code, description and label from the row's DIVISION, DIVISIONNAME and DIVISIONLABEL
    /// entries. A null row leaves all three null. When no code is found, it falls back to the
    /// partition selection, whose values then replace the description and label too.
    /// </summary>
    internal void GetRecordDivisionDetails(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        SqlExecutionStep  sqlExecutionStep,
        AdditionalResultInformation? rowAdditionalResultInformation,
        out int? divisionCode,
        out string? divisionDescription,
        out string? divisionLabel)
    {
        if (rowAdditionalResultInformation != null)
        {
            if (rowAdditionalResultInformation.TryGetValue("DIVISION", out var divisionCodeRaw))
            {
                divisionCode = (int?) divisionCodeRaw;
            }
            else
            {
                divisionCode = null;
            }

            if (rowAdditionalResultInformation.TryGetValue("DIVISIONNAME", out var divisionDescriptionRaw))
            {
                divisionDescription = (string?) divisionDescriptionRaw;
            }
            else
            {
                divisionDescription = null;
            }

            if (rowAdditionalResultInformation.TryGetValue("DIVISIONLABEL", out var divisionLabelText))
            {
                divisionLabel = (string?) divisionLabelText;
            }
            else
            {
                divisionLabel = null;
            }
        }
        else
        {
            divisionCode = null;
            divisionDescription = null;
            divisionLabel = null;
        }

        // The fallback only runs when the row gave no division code. A row with a code keeps its
        // own description and label, even when they are null.
        if (divisionCode == null)
        {
            var (divisionPartitionsStatus, divisionPartitions)
                = GetPartitionsCached(owner, executionOptions, sqlExecutionStep, false, true);

            // Any selected partition codes are copied into an array. A missing partition set or
            // missing selection leaves the array null.
            var divisionPartitionInfo
                = divisionPartitions?.SelectedPartitionCodes is { } selectedPartitionCodes
                    ? selectedPartitionCodes.ToArray()
                    : null;

            // The fallback needs a successful status and exactly one selected partition. For
            // example, two selected divisions leave the code null, because no single division can
            // be chosen.
            var selectedPartitionCode
                = divisionPartitionsStatus.IsSuccessState()
                  && divisionPartitionInfo is { Length: 1 }
                    ? divisionPartitionInfo[0]
                    : null
                ;

            if (!string.IsNullOrEmpty(selectedPartitionCode))
            {
                // The partition code is then resolved against the partition information of
                // RestProvider. Nothing changes when that information is null or does not contain
                // the code.
                var rimPartInfo = RestProvider.GetPartitionInfo(owner, executionOptions, sqlExecutionStep, true);

                if (rimPartInfo != null
                    && rimPartInfo.Partitions.TryGet(owner, executionOptions, selectedPartitionCode, out var partition))
                {
                    var divisionCodeMetadataText = partition.Code;

                    // The partition's Code text must parse as an Int32. Otherwise a system
                    // exception is thrown that wraps the parse failure and carries the raw text in
                    // its Data.
                    try
                    {
                        divisionCode = DataUtility.ConvertToInt32(owner, executionOptions, divisionCodeMetadataText);
                    } catch (Exception ex)
                    {
                        var ieParse = new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgeneor627",
                            $"Could not parse the division code '{divisionCodeMetadataText}'.",
                            innerException: ex);

                        ieParse.Data.AddOrKeepUntyped(
                            owner,
                            executionOptions,
                                "draritix-exact-division-number",
                            divisionCodeMetadataText);

                        throw ieParse;
                    }

                    // Description and label come from the same partition as the parsed code, so
                    // the three outputs stay consistent.
                    divisionDescription = partition.Name;
                    divisionLabel = partition.Label;
                }
            }
        }
    }

    /// <summary>
    /// Converts the DIVISIONOWNERCOMPANYGUID entry of the row into a GUID. It returns null when the
    /// key is absent or conversion yields null.
    /// </summary>
    private Guid? GetRecordDivisionOwnerCompanyGuid(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        AdditionalResultInformation? rowAdditionalResultInformation)
    {
        if (rowAdditionalResultInformation!.TryGetValue("DIVISIONOWNERCOMPANYGUID", out var divisionOwnerGuid))
        {
            return DataUtility.ConvertToGuid(owner, executionOptions, divisionOwnerGuid);
        }

        return null;
    }

    /// <summary>
    /// Resolves a mailbox in steps. First the mailbox GUID from the JSON field, then the owner
    /// company GUID from the row, then that customer in Customers, then its first active division.
    /// Finally the mailbox lookup with all three. Each step that finds nothing throws its own error
    /// key rather than returning null.
    /// </summary>
    internal ExactOnlineCustomerMailbox? GetMailboxInformation(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        SqlExecutionStep  sqlExecutionStep,
        string            name,
        JToken?           jToken,
        AdditionalResultInformation? rowAdditionalResultInformation)
    {
        if (jToken == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor109",
                "Missing token.");
        }

        if (string.IsNullOrEmpty(name))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgeneor110",
                "Missing JSON field name.");
        }

        // The GUID is converted before the try block. A failure in this conversion is therefore
        // not annotated with the mailbox entries below.
        var mailboxGuidText = jToken[name]?.Value<string>();
        var mailboxGuid = DataUtility.ConvertToGuid(owner, executionOptions, mailboxGuidText);

        try
        {
            if (mailboxGuid == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgeneor061",
                    $"Could not extract mailbox ID from value '{mailboxGuidText}' contained in JSON field '{name}'.");
            }

            var customerId = GetRecordDivisionOwnerCompanyGuid(
                owner,
                executionOptions,
                rowAdditionalResultInformation);

            if (customerId == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgeneor064",
                    $"Customer ID missing on mailbox '{mailboxGuidText}'.");
            }

            if (Customers == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgeneor763",
                    $"Could not find customers.");
            }
            
            // The customer must already be present in Customers. Its absence is an error rather
            // than a trigger to load it.
            if (!Customers.TryGetValue(customerId.Value, out var customer))
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgeneor070",
                    $"Could not find a customer with ID '{customerId}' used on mailbox ID '{mailboxGuidText}'.");
            }

            // Only the first active division is used. Inactive and archived divisions appear in
            // the error message but are never chosen.
            var divisionCode = customer.FirstActive;

            if (divisionCode == null)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgeneor071",
                    $"Could not find an active division on customer with ID '{customerId}' and name '{customer.Name}' used on mailbox ID '{mailboxGuidText}'. This customer has {customer.DivisionCount:N0} divisions of which {customer.FirstActive:N0} is the first active division, {customer.FirstInactive:N0} the first inactive division and {customer.FirstArchived:N0} the first archived division.");
            }

            // The mailbox lookup is keyed by customer GUID, mailbox GUID and division code, with
            // this provider passed along.
            return
                mailboxes.GetMailboxInformationById(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    this,
                    customerId.Value,
                    mailboxGuid.Value,
                    divisionCode.Value);
        }
        catch (Exception ex)
        {
            // The raw mailbox text, field name and compact token are attached before the rethrow.
            // This also applies to the exceptions thrown within the try itself.
            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-exactonline-get-mailbox-information-guid",
                mailboxGuidText);

            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-exactonline-get-mailbox-information-json-field-name",
                name);

            ex.Data.AddOrKeepUntyped(
                owner,
                executionOptions,
                "draritix-exactonline-get-mailbox-information-json-token",
                jToken.ToString(Formatting.None));

            throw;
        }
    }

    /// <summary>
    /// After an exception with actual Exact Online content, we want to ask the
    /// actual Exact Online subcription why something is not accessible.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    /// <param name="ex"></param>
    public void AddProviderProperties(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        Exception        ex)
    {
        // The accountancy subscription flag is computed on each call and stored under a fixed Data
        // key. Per the method's AddOrKeepUntyped name, an existing entry may be left as is.
        ex.Data.AddOrKeepUntyped(
            owner,
            executionOptions,
            "draritix-exactonline-license-includes-accountant",
            GetIsExactOnlineAccountancySubscription(owner, executionOptions));
    }

    /// <summary>
    /// Indicate whether the provider supports a service the function, for example a certain SQL method.
    /// When false, the remote execution might forget the command or return a failure.
    /// </summary>
    /// <param name="owner">Owning Draritix.Data network.</param>
    /// <param name="executionOptions">Execution options for the current execution.</param>
    /// <param name="sqlExecutionStep">SQLExecution step when applicable.</param>
    /// <param name="function">Function name to check.</param>
    /// <returns>whether the function is supported</returns>
    public bool Supports(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        SqlExecutionStep  sqlExecutionStep,
        string            function)
    {
        // Every function name is reported as unsupported, so no function is handed to this
        // provider for remote execution.
        return false;
    }

    /// <summary>
    /// Format the <paramref name="function"/> based on the <paramref name="arguments"/>.
    /// </summary>
    /// <param name="owner">Owning Draritix.Data network.</param>
    /// <param name="executionOptions">Execution options for the current execution.</param>
    /// <param name="sqlExecutionStep">SQLExecution step when applicable.</param>
    /// <param name="function">Function name to format.</param>
    /// <param name="arguments">Arguments of the function.</param>
    /// <returns>formatted function as text</returns>
    public string? GetFormat(
        GlobalState       owner,
        ExecutionOptions  executionOptions,
        SqlExecutionStep  sqlExecutionStep,
        string            function,
        params object?[]  arguments)
    {
        // Null is returned for every function and argument list, so no provider-specific
        // formatting is produced.
        return null;
    }
}
