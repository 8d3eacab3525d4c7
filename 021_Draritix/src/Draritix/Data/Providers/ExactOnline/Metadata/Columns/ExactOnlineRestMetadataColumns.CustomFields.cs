using System;
using System.Data.Odbc;
using System.Diagnostics.CodeAnalysis;
#if NETCOREAPP3_1_OR_GREATER
using System.Net.Http;
#endif
using System.Reflection;
#if NET462
using System.Web;
#endif
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Draritix.Data;

using NSwag;

using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

#pragma warning disable 0105
#pragma warning disable 0219
#pragma warning disable 0618

namespace Draritix.Data.Providers.ExactOnline.Metadata.Columns
{
    internal static partial class ExactOnlineRestMetadataColumns
    {
        #region Generated Metadata Columns CustomFields

        [Obfuscation( Exclude = true
                    )
        ]
        public static void RegisterDataContainerMetadataColumnsGeneratedCustomFields(GlobalState        owner
                                                                                   , ExecutionOptions  executionOptions
                                                                                   , SqlExecutionStep  sqlExecutionStep
                                                                                   , ExactOnlineRestProvider       provider
                                                                                   , DataContainerMetadata dataContainerMetadata
                                                                                   , string            catalogName
                                                                                   , bool              mandatoryFilteringEnabled
                                                                                   )
        {
            const string entityName     = @"CustomFields";                                             // Generic name in PascalCase syntax.
            const string tableName      = @"CustomFieldValues"; // The Exact name.
            const string entityType     = @"tablefunction";
            const string entityTemplate = @"{res:fenladex_eol_custom_field_values}";
        #pragma warning restore 168


            var entity = 
                provider.AddODataEntity( owner
                               , executionOptions
                               , sqlExecutionStep
                               ,   dataContainerMetadata
                               ,   catalogName
                               ,   entityName
                               ,   tableName
                               ,   entityType
                               ,   entityTemplate
                               ,   "/api/v1/{division}/customfield/CustomFields"
                               ,   "/api/v1/{division}/customfield/$metadata"
                               , null // sapSourceSystem
                               , true // serverSideEntityDefinition
                               , null // specificCachePolicyEntityDefinition
                               , ODataFieldSelectionMethod.NotRequired
                                , null // capabilities
                                , 10  // increaseDefaultPageSize
                                , 3600   // pageCacheResidenceSeconds
                                , 300
                                , 300
                                , null // idFieldName
                                , null // sourceOdataVersion
                                , null // sourceRootElement
                                , null // sourceIdProperty

                                , null // pagingImplementationType

                                , true // supportsFilteringOnPropertyInIdField
                                , false // substitutePagingAsQuery

                                , false // supportsOrderBy
                                , false // addIdFieldForPaging
                                , null  // accessGloballyOncePerDivision
                                , null  // sessionDivisionOnlyFilterInTheFromClauseOnly
                                , null  // transformIdToGuidString
                                , null  // sourceIdType
                                , true // isModifiable
                                , true // isSearchable
                                , true // expandConnectionsCache
                                , null // recordCountEmulations                 
                                );

            provider.AddTableFunctionParameter(   owner
                                        , executionOptions
                                        , sqlExecutionStep
                                        , entity
                                        ,   "LinkId"
                                        ,   "string"
                                        ,   true
                                        , null
                                        , "ID of the row to get a custom field value for."
                                        , "linkId"
                                        );

            provider.AddTableFunctionParameter(   owner
                                        , executionOptions
                                        , sqlExecutionStep
                                        , entity
                                        ,   "BusinessComponentName"
                                        ,   "string"
                                        ,   true
                                        , null
                                        , "Name of the business component as found in the view BussinessComponents."
                                        , "bcName"
                                        );

            provider.AddField(   owner
                               , executionOptions
                               , sqlExecutionStep
                               , entity
                               ,   "LinkId"
                               ,   "string"
                               ,   false
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false
                               , null
                               , "ID of the row of the custom field value."
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false
                               );

            provider.AddField(   owner
                               , executionOptions
                               , sqlExecutionStep
                               , entity
                               ,   "BusinessComponentName"
                               ,   "string"
                               ,   false
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false
                               , null
                               , "Name of the business component as found in the view BussinessComponents."
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false
                               );
            provider.AddField(   owner
                               , executionOptions
                               , sqlExecutionStep
                               , entity
                               ,   "Caption"
                               ,   "string"
                               ,   false
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false
                               , null
                               , "Custom field description."
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false 
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false
                               );
            provider.AddField(   owner
                               , executionOptions
                               , sqlExecutionStep
                               , entity
                               ,   "PropertyName"
                               ,   "string"
                               ,   true
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false
                               , null
                               , "The name of the custom field."
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false
                               );
            provider.AddField(   owner
                               , executionOptions
                               , sqlExecutionStep
                               , entity
                               ,   "RefersTo"
                               ,   "string"
                               ,   true
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false
                               , null
                               , "The name of the referencing entity. The supported values are Item, Account, Project, Opportunity, SalesOrder, Contact, User, Employee and Document."
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false 
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false
                               );
            provider.AddField(   owner
                               , executionOptions
                               , sqlExecutionStep
                               , entity
                               ,   "Type"
                               ,   "string"
                               ,   false
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false
                               , null
                               , "Represents the data type of the custom field. The supported datatypes are boolean, integer, string, double, date and GUID."
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false 
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false
                               );
            provider.AddField(   owner
                               , executionOptions
                               , sqlExecutionStep
                               , entity
                               ,   "Value"
                               ,   "string"
                               ,   false
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false
                               , null
                               , "Custom field value."
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , null
                               , false
                               );    
        }

        #endregion Generated Metadata Columns CustomFields
    }
}
