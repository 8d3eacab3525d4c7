/*
 * Builds the log-on attribute list for a database and writes edited attribute values back into
 * each data container's connection string. GetLogOnProviderAttributesFromDatabase walks the
 * database's containers in ascending Order, instantiates each container's provider, merges the
 * container's stored connection attributes into the provider's attributes, filters and sorts them,
 * and wraps each one in a ProviderAttributeWrapper tagged with the container's alias. The two
 * SetConnectionStringFromProviderAttributes overloads go the other way. The database-level
 * overload picks the wrappers for each container by that alias and passes them to the
 * container-level overload, which merges them into the stored attributes and saves the result.
 * Decryption error flags from the containers are OR-ed together, so an error in any container is
 * reported.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

public static class ProviderAttributesHelper
{
    public static void SetConnectionStringFromProviderAttributes(
        GlobalState                             owner,
        ExecutionOptions                        executionOptions,
        SerializableDatabase                   database,
        IEnumerable<ProviderAttributeWrapper> attributes,
        bool                                    ignoreDecryptionErrors,
        out bool                                decryptionErrorsOccurred)
    {
        // Set up front so the flag is false when the database is null or holds no containers.
        decryptionErrorsOccurred = false;

        if (database != null)
        {
            // Only containers that are SerializableDataContainer are visited. Any other container
            // keeps its connection string as it is.
            foreach (var sdc in database.DataContainers.OfType<SerializableDataContainer>())
            {
                // Wrappers are matched to a container by the alias that
                // GetLogOnProviderAttributesFromDatabase stored in DatabaseAlias. A wrapper whose
                // alias matches no container is not written anywhere.
                var containerAttributes =
                    attributes.Where(c => c.DatabaseAlias == sdc.Alias);

                SetConnectionStringFromProviderAttributes(
                    owner,
                    executionOptions,
                    sdc,
                    containerAttributes, ignoreDecryptionErrors, out var containerErr);

                // OR-ed so that a true result from an earlier container survives later false ones:
                // false, true, false yields true.
                decryptionErrorsOccurred =
                    decryptionErrorsOccurred || containerErr;
            }
        }
    }

    public static void SetConnectionStringFromProviderAttributes(
        GlobalState                            owner,
        ExecutionOptions                       executionOptions,
        SerializableDataContainer              databaseContainer,
        IEnumerable<ProviderAttributeWrapper> attributes,
        bool                                    ignoreDecryptionErrors,
        out bool                                decryptionErrorsOccurred)
    {
        if (databaseContainer != null)
        {
            // Each wrapper becomes a connection string attribute. The last argument is true for
            // every display security level except Show.
            var attributesFromForm =
                new ConnectionStringAttributes(
                    owner,
                    executionOptions,
                    databaseContainer.ProviderName,
                    null,
                    attributes.Select(
                            c => new ConnectionStringAttribute(
                                owner,
                                executionOptions,
                                c.Code,
                                c.Value,
                                "itgenpar005",
                                c.ValueSource + " provider attribute " + c.Code + ".",
                                c.ValueDisplaySecurityLevel != ProviderAttributeValueDisplaySecurityLevel.Show)));

            // Reads the attributes already stored on the container, which also assigns the out
            // flag. ignoreDecryptionErrors is passed through unchanged.
            var attributesOriginal =
                databaseContainer.GetConnectionAttributes(
                    owner,
                    executionOptions,
                    ignoreDecryptionErrors,
                    out decryptionErrorsOccurred);

            // The form values are merged into the stored set. That set is then written back as the
            // container's whole connection string.
            attributesOriginal.Merge(owner, executionOptions, attributesFromForm);

            databaseContainer.SetConnectionString(
                owner,
                executionOptions,
                ConnectionString.SetConnectionAttributes(attributesOriginal));
        }
        else
        {
            // An out parameter must be assigned on every path, so a null container reports no
            // decryption error.
            decryptionErrorsOccurred = false;
        }
    }

    public static List<ProviderAttributeWrapper> GetLogOnProviderAttributesFromDatabase(
        GlobalState                                              owner,
        ExecutionOptions                                         executionOptions,
        SqlExecutionStep                                         sqlExecutionStep,
        IProviderManager                                         manager,
        SerializableDatabase                                    serializableDatabase,
        bool                                                     ignoreDecryptionErrors,
        out bool                                                 decryptionErrorsOccurred)
    {
        var attributesForLogOn          = new List<ProviderAttributeWrapper>();
        // The results of all containers checked are OR-ed into this flag, so an error in any
        // container is reported.
        bool             localDecryptionErrorsOccurred = false;

        if (serializableDatabase != null)
        {
            // Copied into a new list so that sorting does not reorder the database's own
            // collection. The ascending Order decides which container's attributes come first in
            // the result.
            var containers = new List<DataContainer>(serializableDatabase.DataContainers);
            containers.Sort((c, d) => Comparer<int>.Default.Compare(c.Order, d.Order));

            foreach (var container in containers)
            {
                if (!string.IsNullOrEmpty(container.ProviderName))
                {
                    // A container with no provider name, or whose provider comes back null, adds
                    // no attributes and no decryption flag.
                    var provider = manager.InstantiateProvider(owner, executionOptions, sqlExecutionStep, container.ProviderName);

                    if (provider != null)
                    {
                        var providerAttributes = provider.ProviderAttributes;
                        var connectionAttributes =
                            container.GetConnectionAttributes(owner, executionOptions, ignoreDecryptionErrors, out var containerErr);

                        // OR-ed across containers, as in the database-level setter, so one failing
                        // container is enough to report an error.
                        localDecryptionErrorsOccurred =
                            localDecryptionErrorsOccurred || containerErr;

                        // The stored connection attributes are merged with origin
                        // ConnectionString, so the wrappers start from the values currently saved
                        // for this container.
                        providerAttributes.MergeSettings(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            manager,
                            connectionAttributes,
                            ProviderAttributeNewValueOrigin.ConnectionString, false);

                        var providerAttributeList = providerAttributes.ToList();

                        // Drops attributes whose level is Hide and those not allowed to be set
                        // from the log-on form.
                        providerAttributeList =
                        providerAttributeList.Where(
                                c => c.ValueDisplaySecurityLevel != ProviderAttributeValueDisplaySecurityLevel.Hide &&
                                     c.AllowSetFromLogOn).ToList();

                        // Sort by LogOnGroup (lower = first), then DisplayOrder, then Code so paging
                        // between groups and long groups are predictable.
                        providerAttributeList.Sort(
                            (c, d) =>
                            {
                                // A null category counts as group order 0. For example, it sorts
                                // after group -1 and before group 1.
                                int groupOrderComparison =
                                    Comparer<int>.Default.Compare(
                                        c.Category?.LogOnGroupOrder ?? 0,
                                        d.Category?.LogOnGroupOrder ?? 0);

                                if (groupOrderComparison != 0)
                                {
                                    return groupOrderComparison;
                                }

                                int displayOrderComparison = Comparer<int>.Default.Compare(c.DisplayOrder, d.DisplayOrder);

                                if (displayOrderComparison != 0)
                                {
                                    return displayOrderComparison;
                                }

                                // Code is the last tiebreak, using the default string comparer, so
                                // equal groups and display orders still give a stable order.
                                return Comparer<string>.Default.Compare(c.Code, d.Code);
                            });

                        foreach (var attribute in providerAttributeList)
                        {
                            var label = ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, attribute.Label, out var labelTranslated);
                            var description = ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, attribute.Description);
                            var toolTip = ((ITranslator)Helpers.Translations).GetTranslation(owner, executionOptions, attribute.ToolTip);

                            // Only the label falls back, to the attribute code, when no
                            // translation is found. Description and tool tip take whatever the
                            // translator returns.
                            if (!labelTranslated)
                            {
                                label = attribute.Code;
                            }

                            // container.Alias goes into DatabaseAlias, which lets the setter route
                            // edited values back to this container. The value from GetValue
                            // becomes both the default and the current Value of the wrapper.
                            attributesForLogOn.Add(
                                new ProviderAttributeWrapper(
                                    owner,
                                    executionOptions,
                                    container,
                                    attribute.Code,
                                    label,
                                    description,
                                    attribute.GetValue(owner, executionOptions, sqlExecutionStep),
                                    attribute.DisplayOrder,
                                    container.Alias,
                                    attribute.ValueDisplaySecurityLevel,
                                    attribute.Category,
                                    attribute.Origin,
                                    provider,
                                    toolTip,
                                    attribute.DefiningType,
                                    attribute.Type,
                                    "itgenpar004",
                                    attribute.ValueKind,
                                    attribute.AllowedValues,
                                    attribute.Required));
                        }
                    }
                }
            }
        }

        // Assigned once after all containers, so the out flag is false when the database is null
        // or has no containers.
        decryptionErrorsOccurred = localDecryptionErrorsOccurred;

        return attributesForLogOn;
    }
}
