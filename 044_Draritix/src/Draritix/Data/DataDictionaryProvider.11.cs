global using global::System;

using Antlr4.Runtime.Misc;

using Antlr4.Runtime.Tree;

using Draritix;

using Draritix.Basics;

using Draritix.Data.Core;

using Draritix.Data.Core.CommandText;

using Draritix.Data.Core.Events;

using Draritix.Data.Ins;

using Draritix.Data.Interfaces;

using Draritix.Data.Provider;

using Draritix.Data.PseudoTable;

using Draritix.Data.Query;

using Draritix.Data.Subquery;

using Draritix.Data.SynchronousAsynchronousSwitching;

using Draritix.Security;

using Draritix.Sql;

using Draritix.Sql.Query;

using Draritix.Sql.Semantical;

using Draritix.Sql.Semantical.Remotable;

using Draritix.Security.URL;

using Draritix.Serialization;

using Draritix.Serialization.Odata;

using Draritix.Serialization.Text;

using Microsoft.Net.Http.Headers;

using Microsoft.Win32;

using Newtonsoft.Json;

using Newtonsoft.Json.Linq;

using NJsonSchema;

using PhoneNumbers;

using System;

using System.Collections;

using System.Collections.Concurrent;

using System.Collections.Generic;


using System.Data;

using System.Data.Common;

using System.Data.SqlTypes;


using System.Diagnostics.CodeAnalysis;



using System.Linq;


using System.Net.Http;


using System.Runtime.CompilerServices;


using System.Security.Cryptography.X509Certificates;

using System.Text;

using System.Text.Json;

using System.Threading;






namespace Draritix.Data;

#nullable enable

/// <summary>

/// Provider adding additional objects into the Data Dictionary.

/// </summary>

public partial class DataDictionaryProvider : GenericServiceDataProvider

{

 /// <summary>

 /// Lists the container types with their OpenAPI options and credential key.

 /// </summary>

 /// <returns>(container type, OpenAPI options, credential key)</returns>

 private static IEnumerable<(Type, NdjsonOpenApiOptions, string)> GetOpenApiContainers()

 {

   // Every type listed here shares the same options instance and credential key below.
   Type[] containerTypes =

     [

       typeof(GlossaryTerm_V1Container)

     ];



   NdjsonOpenApiOptions ndjsonOpenApiOptions =

     new NdjsonOpenApiOptions

       {

         BaseUrl = "https://api.draritix.example"

       };





   foreach (Type containerType in containerTypes)

   {

     // This is the name of a setting that holds the credential scheme, not the credential itself.
     const string credentialSchemeKey =

       @"Settings.Security.BasicCredentialSchemeKey";



     yield return (containerType, ndjsonOpenApiOptions, credentialSchemeKey);

   }

 }



 /// <summary>

 /// Root implementation.

 /// </summary>

 /// <param name="executionEnvironment"></param>

 /// <param name="executionOptions"></param>

 /// <param name="sparseArrayPool"></param>

 /// <returns>Sequence of providers.</returns>

 private static IEnumerable<ISparseArray> GetProviders(

   GlobalState executionEnvironment,

   ExecutionOptions executionOptions,

   SparseArrayPool sparseArrayPool)

 {

   // Each call takes a fresh array from the pool and yields exactly one provider row.
   ISparseArray providerSparse =

     sparseArrayPool.Take(executionEnvironment, executionOptions);

   // PROVIDER_NAME must match the PROVIDER_NAME on the data container rows so they link to this
   // provider.
   providerSparse["PROVIDER_NAME"] = @"Data Dictionary";

   providerSparse["PROVIDER_DESCRIPTION"] = @"Provides metadata on the tenants, such as schemas and FTP servers.";

   providerSparse["PROVIDER_SHORT_NAME"] = @"DDICT";

   // An empty alias and ID mean the provider row is not bound to any single data container.
   providerSparse["PROVIDER_DATA_CONTAINER_ALIAS"] = @"";

   providerSparse["PROVIDER_DATA_CONTAINER_ID"] = @"";

   providerSparse["PROVIDER_UID"] = @"df608743-ed70-592a-9ff7-7526fae7ff9a";



   yield return providerSparse;

 }



 /// <summary>

 /// Root implementation.

 /// </summary>

 /// <param name="executionEnvironment"></param>

 /// <param name="executionOptions"></param>

 /// <param name="sparseArrayPool"></param>

 /// <returns>Sequence of data containers.</returns>

 private static IEnumerable<ISparseArray> GetDataContainers(
   GlobalState executionEnvironment,

   ExecutionOptions executionOptions,

   SparseArrayPool sparseArrayPool)

 {

   ISparseArray dataContainerSparse =

     sparseArrayPool.Take(executionEnvironment, executionOptions);

   // This must equal the provider name set in GetProviders.
   dataContainerSparse["PROVIDER_NAME"] = @"Data Dictionary";

   dataContainerSparse["DATA_CONTAINER_ALIAS"] = @"Draritix";

   dataContainerSparse["DATA_CONTAINER_NAME"] = @"Data Dictionary";

   dataContainerSparse["DATA_CONTAINER_DESCRIPTION"] = @"Metadata for Draritix.";

   dataContainerSparse["DATA_CONTAINER_SHORT_NAME"] = @"DIK";

   dataContainerSparse["DATA_CONTAINER_UID"]=@"e4d7e2ab-c7d6-5b37-9234-61bb1e785d18";

   dataContainerSparse["DATA_CONTAINER_PROVIDER_TYPE"] = @"Xml";



   yield return dataContainerSparse;

 }



 /// <summary>

 /// Reads a JSON property as a string.

 /// </summary>

 private static string? GetStringProperty(System.Text.Json.JsonElement element, string propertyName)

 {

   JsonElement property;



   // A missing property and a non-string value (number, null, object) both give null, so callers
   // cannot tell them apart.
   if (!element.TryGetProperty(propertyName, out property)

     || property.ValueKind != JsonValueKind.String)

   {

     return null;

   }



   return property.GetString();

 }



 /// <summary>

 /// Sets the primary key on Data Dictionary objects which have none.

 /// </summary>

 private void SetMissingPrimaryKeys(Draritix.Basics.GlobalState executionEnvironment, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)

 {

   foreach ((string, string[]) entry in mdc)

   {

     string objectName = entry.Item1;

     string[] keyColumns = entry.Item2;



     // The lookup is scoped to the "DataDictionary" provider and the "Draritix" container alias,
     // matching the container row returned by GetDataContainers.
     ObjectDefinition objectDefinition =

       dataContainerMetadata.GetObjectDefinitionByName(executionEnvironment, executionOptions, sqlExecutionStep, "DataDictionary", "Draritix", objectName);



     // Keys are filled in only when the object exists and declares neither a single nor a
     // composite primary key. Existing key definitions are never overwritten, so running this more
     // than once has no further effect.
     if (objectDefinition is not null

         && string.IsNullOrEmpty(objectDefinition.PrimaryKeyField)

         && (objectDefinition.CompositePrimaryKeyFields is null

             || objectDefinition.CompositePrimaryKeyFields.Length == 0))

     {

       // A single key column goes into PrimaryKeyField and several go into
       // CompositePrimaryKeyFields. An empty key column list also takes the composite branch and
       // stores an empty array, which leaves the object still without a key.
       if (keyColumns.Length == 1)

       {

         objectDefinition.PrimaryKeyField = keyColumns[0];

       }

       else

       {

         // A copy is stored, so later changes to the entry's array do not reach the object
         // definition.
         objectDefinition.CompositePrimaryKeyFields = keyColumns.ToArray();

       }



       // The key is declared by this code rather than enforced by the source, so uniqueness is
       // marked as not guaranteed.
       objectDefinition.PrimaryKeyGuarantee = KeyGuarantee.No;

     }

   }

 }



 /// <summary>

 /// Adds metadata columns for the provider object and the glossary terms.

 /// </summary>

 /// <param name="executionEnvironment"></param>

 /// <param name="executionOptions"></param>

 /// <param name="databaseColumnDefinitionCollection"></param>

 /// <param name="orderNumber"></param>

 private static void AddProviderColumns(

   GlobalState executionEnvironment,

   ExecutionOptions executionOptions,

   DatabaseColumnDefinitionCollection databaseColumnDefinitionCollection,

   ref int orderNumber)

 {

   // Each column takes the next order number, and the shared counter advances by 10 in total. For
   // example, a start of 5 numbers these columns 5 to 14 and leaves orderNumber at 15 for the
   // caller. The order of these calls therefore fixes the column order.
   databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "PROVIDER_NAME", "string", "varchar2", 240, true, "Name of the provider.", null, null, null, null, "{res:fenladex_provider_name}", isInput: false));

   databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "PROVIDER_DESCRIPTION", "string", "varchar2", 16000, true, "Provider description.", null, null, null, null, "{res:fenladex_provider_description}", isInput: false));

   databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "PROVIDER_SHORT_NAME", "string", "varchar2", 240, true, "Provider short name.", null, null, null, null, "{res:fenladex_provider_short_name}", isInput: false));

   // The two data container columns and DOCUMENTATION are marked as input, so they may be supplied
   // as filter values, unlike the other output-only columns.
   databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "PROVIDER_DATA_CONTAINER_ALIAS", "string", "varchar2", 4000, true, "Data container alias.", null, null, null, null, "{res:fenladex_data_container_alias}", isInput: true));

   databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "PROVIDER_DATA_CONTAINER_ID", "string", "varchar2", 4000, true, "Data container ID.", null, null, null, null, "{res:fenladex_data_container_id}", isInput: true));

   databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "PROVIDER_UID", "guid", "guid", null, true, "Unique ID of the provider.", null, null, null, null, "{res:fenladex_provider_uid}", isInput: false));

   databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "POSITION", "int32", "int32", null, true, "Position of the term in the order in which the glossary is best read, starting at 1.", null, null, null, null, "{res:fenladex_position}", isInput: false));

   databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "TERM", "string", "varchar2", 240, true, "The name of the term as the platform uses it.", null, null, null, null, "{res:fenladex_term}", isInput: false));

   // The 160 length matches the one-sentence limit stated in the description. Changing one without
   // the other makes them disagree.
   databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "DEFINITION", "string", "varchar2", 160, true, "What the term means, in one sentence of at most 160 characters, in English.", null, null, null, null, "{res:fenladex_definition}", isInput: false));

   databaseColumnDefinitionCollection.Add(executionEnvironment, executionOptions, new DatabaseColumn(executionEnvironment, executionOptions, orderNumber++, "DOCUMENTATION", "string", "varchar2", 2000, true, "Longer explanation of the term of at most 2000 characters, in English: how it relates to the other terms, its states and a typical use.", null, null, null, null, "{res:fenladex_documentation}", isInput: true));

 }





 /// <summary>

 /// Creates metadata for the Glossary v1 objects.

 /// </summary>

 private static IEnumerable<ISparseArray> GetGlossaryTerms(

   GlobalState executionEnvironment,

   ExecutionOptions executionOptions,

   SqlExecutionStep sqlExecutionStep,

   IProviderManager providerManager,

   SparseArrayPool sparseArrayPool,

   ObjectDefinition objectDefinition,

   QueryObject queryObject)

 {

   // The pool reservation is released only after the last row has been yielded, so it stays held
   // while the caller is still enumerating. It is never released if GetSafeJsonToken fails (early
   // yield break), if the root is not an object (throw), or if the caller stops enumerating early.
   sparseArrayPool.ReserveTemporarily(executionEnvironment, executionOptions, providerManager.ExecutionContext.CurrentThreadId);



   bool success;

   JToken? jToken;

   QueryObject queryObjectClone;

   string? errorMessage;



   (success, jToken, queryObjectClone, errorMessage)=

     GetSafeJsonToken(

       executionEnvironment,

       providerManager,

       sqlExecutionStep,

       queryObject,

       null,

       out IList<JsonColumnQueryDetails> bodyColumnsDetails,

       a: true);



   if (!success)

   {

     // A failed fetch yields no rows rather than throwing; the error message is discarded here.
     yield break;

   }



   // Anything other than a JSON object at the root, including a null token or a top-level array,
   // is rejected with an error that names the root path "$".
   if (jToken is not JObject schemaObject)

   {

     throw new DataQueryException(R.ErrCouldNotProcessJsonPath.Fmt("$", R.NotAnObject.Fmt(jToken)));

   }



   // JSON_PATH_1 is read from the WHERE clause of the query, so the query must supply it before
   // any scanning starts.
   string jsonPath1 =

     ReqStr(

       executionEnvironment,

       executionOptions,

       sqlExecutionStep,

       queryObject,

       objectDefinition,

       queryObject.Where,

       "JSON_PATH_1");



   // Rows are streamed one by one from the scan rather than collected, so the scan runs lazily as
   // the caller pulls rows.
   foreach (ISparseArray isa1 in

       Utilities.ScanJsonDocument(

           providerManager,

           sparseArrayPool,

           executionEnvironment,

           executionOptions,

           sqlExecutionStep,

           queryObject,

           bodyColumnsDetails,

           schemaObject,

           jsonPath1))

   {

     yield return isa1;

   }



   // This line runs only when the caller enumerates to the end.
   sparseArrayPool.ReleaseThreadTemporarily(executionEnvironment, executionOptions);

 }



 /// <summary>

 /// Returns the runtime setting values of this provider.

 /// </summary>

 /// <returns></returns>

 private IEnumerable<RuntimeSettingValue> GetRuntimeSettingValues()

 {

   // This provider exposes no runtime settings; the sequence is always empty.
   yield break;

 }

}
