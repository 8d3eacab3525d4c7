/*
 * Builds one XML object definition for this provider and registers it in the data container
 * metadata. Partition settings are checked first against the server-side filters. Next, the
 * documentation text is assembled from the given prefix plus a translated list of the supported
 * server-side filter columns. Finally, the definition is constructed from the arguments and added
 * under its fully qualified name.
 */
#nullable disable

using System;
using System.Collections.Generic;
using System.Text;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
    {
        private void RegisterXmlObjectDefinition(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            DataContainerMetadata dataContainerMetadata,
            string name,
            string type,
            string labelTranslationKey,
            string shortDescription,
            string uriTemplate,
            string partitionParameterName,
            string partitionUriTemplate,
            string xmlRootElement,
            ServerSideFilters serverSideFilters,
            bool isReadOnly,
            Dictionary<string, string> defaultFilters,
            long? maximumRowCount,
            int? pageSize,
            int? minimumPageSize,
            int? maximumPageSize,
            string catalog        = "ExactOnlineXML",
            string schema         = "XML",
            string alias             = null,
            string exportTopic               = null,
            string importTopic               = null,
            DateTime? validFrom             = null,
            DateTime? validUntil             = null,
            long? minimumVersion         = null,
            long? maximumVersion         = null,
            bool canSelect        = true,
            bool canInsert       = true,
            bool canUpdate         = true,
            bool canDelete    = false,
            string keyColumnNames = null,
            string parentTableName             = null,
            bool? isVisible   = true,
            string documentationPrefix = null,
            string id = null,
            bool isEnabled = true,
            TableFunctionParameterList tableFunctionParameters = null
            )
        {
            // Partition settings are only allowed when "division" is a server-side filter field.
            // For example, a non-empty partitionParameterName with serverSideFilters null throws
            // itgenerr076 naming the table.
            if (serverSideFilters == null || !serverSideFilters.IsServerSideFilterField("division"))
            {
                if (!string.IsNullOrEmpty(partitionParameterName) || !string.IsNullOrEmpty(partitionUriTemplate))
                    throw new DraritixSystemException(owner, executionOptions,
                        "itgenerr076",
                        "Partition is missing on the server-side fields for '" + name + "'."
                        );
            }

            // The documentation text starts with documentationPrefix, which may be null.
            System.Text.StringBuilder sb = new StringBuilder(128);
            sb.Append(documentationPrefix);

            // The filter-column section is added only when server-side filters exist. Otherwise
            // the documentation is just the prefix.
            if (serverSideFilters != null)
            {
                String newLine = Environment.NewLine;
                // The translated heading is separated from any earlier prefix text by a blank
                // line.
                sb.AppendSeparated(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions,
                        "fenladex_eol_additional_where_clause_columns_supported"), newLine + newLine);

                sb.Append(Draritix.Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_colon_as_separator"));

                // The same newline-plus-dash prefix starts the first bullet and is passed to
                // GetDocumentation for its entries.
                String bulletPrefix = newLine + "- ";
                sb.Append(bulletPrefix);
                sb.Append(serverSideFilters.GetDocumentation(bulletPrefix));
            }

            // Reads use the same URI template as the other template argument passed to the
            // constructor.
            string readUriTemplate = uriTemplate;
            string extraOption = null;
            
            // With the default catalog and schema, a table named Accounts gives
            // "ExactOnlineXML.XML.Accounts".
            string fullName = catalog + "." + schema + "." + name;

            // With no translation key, the label stays null.
            string label = string.IsNullOrEmpty(labelTranslationKey) ? null : Draritix.Basics.Helpers.Translations.GetTranslation(owner, executionOptions, labelTranslationKey);
            // name is passed twice, and extraOption is always null here.
            XmlObjectDefinition objectDefinition = new XmlObjectDefinition(owner, executionOptions, readUriTemplate, uriTemplate, partitionParameterName, partitionUriTemplate, xmlRootElement, serverSideFilters, defaultFilters, catalog, schema, name, type, label, fullName, shortDescription, sb.ToString(), exportTopic, importTopic, validFrom, validUntil, minimumVersion, maximumVersion, canSelect, canInsert, canUpdate, canDelete, keyColumnNames, parentTableName, isVisible, isReadOnly, name, maximumRowCount, pageSize, minimumPageSize, maximumPageSize, tableFunctionParameters, extraOption, id, isEnabled
                );

            // The registration key comes from GetFullQualifiedName rather than the locally built
            // fullName.
            dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, objectDefinition.GetFullQualifiedName(
                    owner, executionOptions, sqlExecutionStep), objectDefinition);
        }
    }
}
