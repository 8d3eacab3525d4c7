/*
 * Derives foreign-key metadata for the provider's tables and declares the SOAP properties shared
 * by its objects. AddForeignKeys turns several static spec arrays into entries of a table name
 * pair plus a ForeignKeyDefinition, groups them per table, and replaces each table's ForeignKeys
 * with its group. It then calls AddCodeValueForeignKeys, which appends further keys instead of
 * replacing them. That order matters: running the code-value step first would let the replacement
 * erase its keys. The remaining members return fixed values: the static Glossary, ProviderName as
 * main catalog, and no XML schema.
 */
#nullable enable

using System.Runtime.CompilerServices;
using System.Xml.Schema;
using Draritix.Basics;
using Draritix.Data.Providers.Soap;

namespace Draritix.Data.Providers.Twinfield;

public partial class TwinfieldProvider
    :
        SoapWithOAuthProvider
{
    /// <summary>
    /// OAuth authentication is always supported by this provider.
    /// </summary>
    public override bool
        SupportsOAuthAuthentication
        =>
        true;

    /// <summary>
    /// Adds one key per CodeValueForeignKeySpecs entry. Each key uses the spec's third item as the
    /// single referencing column and points at the table named by the fourth item in the default
    /// catalog, on column "code". The name joins the second, third and fourth items with
    /// underscores and adds "_cv". For example, items "Orders", "Currency", "Currencies" give
    /// "Orders_Currency_Currencies_cv". The fifth and sixth items pass through as kind and
    /// description, and every key is marked Enforced.
    /// </summary>
    private static void AddCodeValueForeignKeys(
        GlobalState
            owner,
        ExecutionOptions
            executionOptions,
        SqlExecutionStep
            sqlExecutionStep,
        DataContainerMetadata
            metadata)
    {
        // Grouping by the two table-name items means each table is looked up once, and all of its
        // code-value keys are appended in one step.
        foreach (var grouping
                 in
                 CodeValueForeignKeySpecs
                    .GroupBy(f => (f.Item1, f.Item2))
                )
        {
            var
                objectDefinition
                    =
                    metadata
                        .GetObjectDefinitionByName(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            ProviderName,
                            grouping
                                .Key
                                .Item1,
                            grouping
                                .Key
                                .Item2
                        );

            // A spec naming a table that metadata does not contain is treated as fatal rather than
            // skipped, so every spec must match an existing object definition.
            if
            (
                objectDefinition == null
            )
            {
                throw new DraritixSystemException
                        (
                            owner,
                            executionOptions,
                            "itgentfr588",
                            $"Missing table '{grouping.Key.Item1}.{grouping.Key.Item2}' to declare its code value foreign keys on."
                        );
            }

            // Existing keys, including those just set by AddForeignKeys, are kept and the new ones
            // are added after them. A null ForeignKeys is treated as an empty list.
            objectDefinition
                .ForeignKeys
                    =
                    (
                            objectDefinition
                                .ForeignKeys
                            ??
                            Array.Empty<ForeignKeyDefinition>()
                        )
                    .Concat
                        (
                            grouping
                                .Select
                                (
                                    f =>
                                        new ForeignKeyDefinition
                                        (
                                            $"{f.Item2}_{f.Item3}_{f.Item4}_cv",
                                            new [] {f.Item3}!,
                                            PredefinedDomains.DefaultCatalogName,
                                            f.Item4,
                                            new [] {"code"}!,
                                            KeyGuarantee.Enforced,
                                            f.Item5,
                                            f.Item6
                                        )
                                )
                        )
                    .ToArray();
        }
    }

    /// <summary>
    /// Must be called after the object definitions exist in metadata, because each grouped table is
    /// resolved by name and a missing one throws.
    /// </summary>
    private void
        AddForeignKeys
        (
            GlobalState
                owner,
            ExecutionOptions
                executionOptions,
            SqlExecutionStep
                sqlExecutionStep,
            DataContainerMetadata
                metadata)
    {
        // Every Build* call below shares this single builder, so each of them sees the partition
        // code column name in its office member.
        var
            foreignKeyBuilder
                =
                new ForeignKeyBuilder
                    {
                        office
                            =
                            PartitionCodeColumnName
                    };

        // Entries come from seven spec sources in a fixed order. TableKeyPairs and ExtraTableKeys
        // both go through BuildOfficeForeignKey. MultiTableNames uses SelectMany, so one name can
        // produce several entries. Item1 and Item2 of each entry name the owning table, and Item3
        // is the definition. Grouping merges entries for the same table across all sources, and
        // within a group they keep this concatenation order.
        foreach (var grouping
                 in
                 TableKeyPairs
                    .Concat
                        (
                            ExtraTableKeys
                        )
                    .Select(foreignKeyBuilder.BuildOfficeForeignKey)
                    .Concat
                        (
                            LinkedTableSpecs
                                .Select(foreignKeyBuilder.BuildKeyedForeignKey)
                        )
                    .Concat
                        (
                            CodeValueLinkSpecs
                                .Select(CachedDelegates.Instance.CreateForeignKeyEntry)
                        )
                    .Concat
                        (
                            FlaggedForeignKeySpecs
                                .Select(foreignKeyBuilder.BuildTextForeignKey)
                        )
                    .Concat
                        (
                            RelatedTableSpecs
                                .Select(foreignKeyBuilder.BuildDimensionForeignKey)
                        )
                    .Concat
                        (
                            ColumnSpecs
                                .Select(foreignKeyBuilder.BuildDimensionTextForeignKey)
                        )
                    .Concat
                        (
                            MultiTableNames
                                .SelectMany(foreignKeyBuilder.BuildDimensionForeignKeys)
                        )
                    .GroupBy(j => (j.Item1, j.Item2))
                )
        {
            // The two grouping keys are resolved under ProviderName, the same value MainCatalog
            // returns.
            var
                objectDefinition
                    =
                    metadata
                        .GetObjectDefinitionByName(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            ProviderName,
                            grouping
                                .Key
                                .Item1,
                            grouping
                                .Key
                                .Item2
                        );

            if
            (
                objectDefinition == null
            )
            {
                // The error code differs from the one used in AddCodeValueForeignKeys, so the
                // message shows which step found the missing table.
                throw new DraritixSystemException
                        (
                            owner,
                            executionOptions,
                            "itgentfr023",
                            $"Missing table '{grouping.Key.Item1}.{grouping.Key.Item2}' to declare its foreign keys on."
                        );
            }

            // This assignment replaces whatever keys the table already had. Tables that no spec
            // mentions keep their existing ForeignKeys untouched.
            objectDefinition
                .ForeignKeys
                    =
                    grouping
                        .Select(j => j.Item3)
                        .ToArray();
        }

        // Runs last because it appends; the loop above would otherwise overwrite the code-value
        // keys it adds.
        AddCodeValueForeignKeys
            (
                owner,
                executionOptions,
                sqlExecutionStep,
                metadata
            );
    }

    /// <summary>
    /// Both arguments are ignored; the same static Glossary instance is returned on every call.
    /// </summary>
    public override ProviderGlossary
        GetGlossary(
            GlobalState
                owner,
            ExecutionOptions
                executionOptions
        )
    {
        return Glossary;
    }

    /// <summary>
    /// Makes fifteen calls to A with the same leading context arguments. Each call passes a
    /// property name, a type name ("string", "int32", "datetime" or "boolean"), true, a resource
    /// reference as res2, and a path formed as ":prefix/tns:" followed by the property name. Adding
    /// a property means adding a matching call that follows this pattern.
    /// </summary>
    private void
        AddSoapProperties(
            GlobalState
                owner,
            ExecutionOptions
                executionOptions,
            SqlExecutionStep
                sqlExecutionStep,
            SoapObjectDefinition
                soapObjectDefinition)
    {
        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "Office",
            "string",
            true,
            res2:
            "{res:fenladex_twinfield_office_2}",
            path:
            ":prefix/tns:Office"
        );

        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "PayType",
            "string",
            true,
            res2:
            "{res:fenladex_twinfield_paytype}",
            path:
            ":prefix/tns:PayType"
        );

        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "Id",
            "int32",
            true,
            res2:
            "{res:fenladex_tfd_id}",
            path:
            ":prefix/tns:Id"
        );

        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "Created",
            "datetime",
            true,
            res2:
            "{res:fenladex_created}",
            path:
            ":prefix/tns:Created"
        );

        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "Modified",
            "datetime",
            true,
            res2:
            "{res:fenladex_twinfield_modified}",
            path:
            ":prefix/tns:Modified"
        );

        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "Touched",
            "int32",
            true,
            res2:
            "{res:fenladex_twinfield_touched_2}",
            path:
            ":prefix/tns:Touched"
        );

        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "User",
            "string",
            true,
            res2:
            "{res:fenladex_twinfield_user}",
            path:
            ":prefix/tns:User"
        );

        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "RunType",
            "string",
            true,
            res2:
            "{res:fenladex_twinfield_runtype}",
            path:
            ":prefix/tns:RunType"
        );

        // Phase and Status are the only calls here that also pass a comment argument, which lists
        // the values the field accepts.
        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "Phase",
            "string",
            true,
            comment:
            "Select, Manipulate, Authorise, Post, Pay or Finalise.",
            res2:
            "{res:fenladex_phase}",
            path:
            ":prefix/tns:Phase"
        );

        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "Status",
            "string",
            true,
            comment:
            "Started, Done or DoneWithErrors.",
            res2:
            "{res:fenladex_twinfield_status}",
            path:
            ":prefix/tns:Status"
        );

        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "Bank",
            "string",
            true,
            res2:
            "{res:fenladex_twinfield_bank}",
            path:
            ":prefix/tns:Bank"
        );

        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "PayDate",
            "datetime",
            true,
            res2:
            "{res:fenladex_twinfield_paydate}",
            path:
            ":prefix/tns:PayDate"
        );

        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "Year",
            "int32",
            true,
            res2:
            "{res:fenladex_tfd_year}",
            path:
            ":prefix/tns:Year"
        );

        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "Period",
            "int32",
            true,
            res2:
            "{res:fenladex_tfd_period}",
            path:
            ":prefix/tns:Period"
        );

        A(
            owner,
            executionOptions,
            sqlExecutionStep,
            soapObjectDefinition,
            "DirectRemove",
            "boolean",
            true,
            res2:
            "{res:fenladex_twinfield_directremove}",
            path:
            ":prefix/tns:DirectRemove"
        );
    }

    /// <summary>
    /// Uses the same name that AddForeignKeys and AddCodeValueForeignKeys pass when resolving
    /// tables.
    /// </summary>
    protected override string
        MainCatalog
        =>
        ProviderName;

    public override XmlSchema?
        GetXmlSchema(
            GlobalState
                owner,
            ExecutionOptions
                executionOptions,
            SqlExecutionStep
                sqlExecutionStep,
            XmlObjectDefinition
                xmlObjectDefinition
        )
    {
        // No schema is produced for any XML object definition, whatever arguments are passed.
        return null;
    }

    /// <summary>
    /// Each entry becomes one code-value foreign key in AddCodeValueForeignKeys. table1 and table2
    /// locate the owning table, column1 is the referencing column, column2 is the referenced table,
    /// and kind and description are copied onto the key.
    /// </summary>
    private static readonly (string table1, string table2, string column1, string column2, ForeignKeyKind kind, string description)[]
        CodeValueForeignKeySpecs;

    /// <summary>
    /// Each pair is passed to BuildOfficeForeignKey together with ExtraTableKeys.
    /// </summary>
    private static readonly (string table1, string table2)[]
        TableKeyPairs;

    /// <summary>
    /// Each entry is passed to BuildDimensionForeignKey.
    /// </summary>
    private static readonly (string, string, string, string, string, string)[]
        RelatedTableSpecs;

    /// <summary>
    /// Each name can produce several entries, because it goes through SelectMany with
    /// BuildDimensionForeignKeys.
    /// </summary>
    private static readonly string[]
        MultiTableNames;

    /// <summary>
    /// Handled exactly like TableKeyPairs and concatenated after them before BuildOfficeForeignKey
    /// runs.
    /// </summary>
    private static readonly (string table1, string table2)[]
        ExtraTableKeys;

    /// <summary>
    /// Each entry is passed to BuildKeyedForeignKey.
    /// </summary>
    private static readonly (string, string, string, string, string, string)[]
        LinkedTableSpecs;

    /// <summary>
    /// Mapped through CachedDelegates.Instance.CreateForeignKeyEntry rather than through the shared
    /// builder, so the office column setting does not apply to these entries.
    /// </summary>
    private static readonly (string, string, string, string, string, string)[]
        CodeValueLinkSpecs;

    /// <summary>
    /// Each entry is passed to BuildTextForeignKey.
    /// </summary>
    private static readonly (string, string, string, string, string, string, string, bool)[]
        FlaggedForeignKeySpecs;

    /// <summary>
    /// Each entry is passed to BuildDimensionTextForeignKey.
    /// </summary>
    private static readonly (string, string, string, string, string, string, string)[]
        ColumnSpecs;

    /// <summary>
    /// Returned unchanged by GetGlossary.
    /// </summary>
    private static readonly ProviderGlossary
        Glossary;
}
