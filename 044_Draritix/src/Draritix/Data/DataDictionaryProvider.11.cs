global using global::System;

using Antlr4.Runtime.Misc;

using Antlr4.Runtime.Tree;

using Draritix;

using Draritix.Basics;












using Draritix.Sql;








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

   // The pool reservation stays held while the caller is still enumerating. It is released when
   // enumeration ends, whether by the last row, an early yield break, a throw or the caller stopping.
   sparseArrayPool.ReserveTemporarily(executionEnvironment, executionOptions, providerManager.ExecutionContext.CurrentThreadId);

   try
   {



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



   }
   finally
   {
     // This line runs however enumeration ends.
     sparseArrayPool.ReleaseThreadTemporarily(executionEnvironment, executionOptions);
   }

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
