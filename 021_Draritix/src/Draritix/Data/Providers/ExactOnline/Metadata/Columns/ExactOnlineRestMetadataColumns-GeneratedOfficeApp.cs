/*
 * Registers three OfficeApp containers, MsTeamsMeetingReferences, MsTeamsReferences and
 * ReportingUser, and their columns with the Exact Online REST provider, recording them into the
 * supplied DataContainerMetadata. For each container the method first calls AddODataEntity, which
 * returns a container definition, and then calls AddField once per column against that definition.
 * The locals subCatalog, containerName and containerDefinition are shared by the three blocks.
 * containerName is reassigned before each AddODataEntity call and containerDefinition is
 * overwritten by its result, so every AddField call attaches to the container registered most
 * recently above it. The method returns nothing and keeps no state of its own.
 */
using System;
using System.Reflection;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Microsoft.OData.Edm;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using NSwag;

namespace Draritix.Data.Providers.ExactOnline.Metadata.Columns
{
  /// <summary>
  /// Defines columns for virtual entities of Exact Online.
  /// </summary>
  static partial class ExactOnlineRestMetadataColumns
  {
    #region Generated metadata subcatalog OfficeApp.
    
    /// <summary>
    /// Registers metadata columns for data container MsTeamsMeetingReferences.
    ///
    /// Not to be manually maintained.
    /// </summary>
    /// <param name="owner">Owning connection.</param>
    /// <param name="executionOptions">How to protect agains malicious mankind.</param>
    /// <param name="sqlExecutionStep">Step where the columns are retrieved.</param>
    /// <param name="provider">Provider using this column rename handler.</param>
    /// <param name="dataContainerMetadata">Metadata to add columns to.</param>
    /// <param name="catalogName">Name of the catalog.</param>
    [Obfuscation(Exclude = true)]    
    public static void RegisterDataContainerMetadataColumnsGeneratedOfficeApp(
      GlobalState                                                    owner
    , ExecutionOptions                                               executionOptions
    , SqlExecutionStep                                               sqlExecutionStep
    , ExactOnlineRestProvider                                        provider
    , DataContainerMetadata                                          dataContainerMetadata
    , string                                                         catalogName
    )
    {
      // subCatalog stays fixed for the whole method and is used twice per container. It is passed
      // unchanged as the subCatalog argument of each AddODataEntity call, and it is lowercased to
      // build the URL path segment. For example, "OfficeApp".ToLower() gives "officeapp", so all
      // three containers share the segment /officeapp/ and the same metadata URL, while the
      // subCatalog argument itself keeps the mixed-case "OfficeApp". Editing this one value
      // therefore moves all three containers and both URLs of each at once. Nothing else in the
      // method reads it.
      var subCatalog = "OfficeApp";
      // containerName supplies both the container's registered name and the last segment of its
      // GET URL. The interpolated URL reads it at the moment the AddODataEntity arguments are
      // evaluated. Unlike subCatalog it is not lowercased, so the URL keeps the exact casing
      // written here. Each of the two later reassignments must come before its matching
      // AddODataEntity call. If one were moved below that call, the container would be registered
      // under the previous container's name and URL, and its columns would still attach to
      // whatever definition that call returned.
      var containerName = "MsTeamsMeetingReferences";
      
      // Registers MsTeamsMeetingReferences and keeps the returned definition; the next thirteen
      // AddField calls use it as their container. Worked URLs: the doubled braces {{division}} in
      // an interpolated string yield a literal "{division}". getRelativeUrl therefore becomes
      // "/api/v1/{division}/officeapp/MsTeamsMeetingReferences" and getMetadataRelativeUrl becomes
      // "/api/v1/{division}/officeapp/$metadata". The $ before metadata is plain text, because
      // only braces are special inside an interpolated string. postRelativeUrl is null, and of the
      // three containers this is the only one with supportsPaginationOverride true. A null
      // provider throws NullReferenceException on this first call, before anything has been
      // registered.
      var containerDefinition = provider.AddODataEntity(
                                                    owner
                                                  , executionOptions
                                                  , sqlExecutionStep
                                                  , dataContainerMetadata
                                                  , catalogName
                                                  , subCatalog
                                                  , containerName
                                                  , type: "table"
                                                  , defaultLabel:"{res:fenladex_eol_ms_teams_meeting_references}"
                                                
                                                  , getRelativeUrl:$"/api/v1/{{division}}/{subCatalog.ToLower()}/{containerName}"
                                                  , getMetadataRelativeUrl:$"/api/v1/{{division}}/{subCatalog.ToLower()}/$metadata"
                                                  
                                                  , postRelativeUrl:null                                                  
                                                  
                                                  , supportsPaginationOverride:true

                                                  , defaultSort:"ID"
                                                  
                                                  , fieldSelectionMethod:ODataFieldSelectionMethod.Required
                                                  
                                                  , defaultpageSize:10
                                                  , defaultCacheTimeout:3600
                                                  , defaultCacheGetWaitTimeout:300
                                                  , defaultConcurrentRequestLimit:300
                                                  );

                                       // First column of MsTeamsMeetingReferences: ChatId, a
                                       // string with isKeyValue, showInDefaultSelect and
                                       // isReadOnly all true. Every AddField call in this method
                                       // has the same shape. Only the column name, type,
                                       // isKeyValue, showInDefaultSelect and isReadOnly vary.
                                       // defaultLabel, width, the format and length arguments,
                                       // getValueDelegate, the relation arguments, logicalName,
                                       // isInlinable, isHierarchic, defaultDodge and sequence are
                                       // all passed as null. Each container's columns are listed
                                       // in ordinal name order, and every return value is
                                       // discarded. Nothing in this method reads back what
                                       // AddField produced.
                                       provider.AddField(
                                          owner
                                        , executionOptions
                                        , sqlExecutionStep
                                        , containerDefinition
                                        , "ChatId"                
                                        , type: "string"
                                        , isKeyValue: true
                                        , defaultLabel: null
                                        , width: null
                                        , justification: null
                                        , pattern: null
                                        , format: null
                                        , format8: null
                                        , formatUpper: null
                                        , getValueDelegate:null
                                        , showInDefaultSelect:true
                                        , maximumOfRecords: null
                                        , defaultSort:null
                                        , defaultNavigationProperty:null
                                        , sourceTypeName:null
                                        , length:null
                                        , length8:null
                                        , relationName:null
                                        , relationPartner:null
                                        , logicalName: null
                                        , isReadOnly:true
                                        , isInlinable:null
                                        , isHierarchic:null
                                        , defaultDodge: null
                                        , relationType: null
                                        , sequence: null
                                        );

                                       // Deeplink is a string registered with isKeyValue true,
                                       // shown by default and read-only. The same column name
                                       // appears again under MsTeamsReferences with the same type
                                       // and key flag but with isReadOnly false. The two calls are
                                       // independent, because each binds to a different
                                       // containerDefinition. A change to one container's Deeplink
                                       // flags does not carry over to the other. Any change that
                                       // should apply to both must be made in both calls by hand.
                                       provider.AddField(
                                                owner
                                              , executionOptions
                                              , sqlExecutionStep                                              
                                              , containerDefinition
                                              , "Deeplink"                
                                              , type: "string"
                                              , isKeyValue: true
                                              , defaultLabel:null
                                              , width: null
                                              , justification: null
                                              , pattern: null
                                              , format: null
                                              , format8: null
                                              , formatUpper: null
                                              , getValueDelegate:null
                                              , showInDefaultSelect:true
                                              , maximumOfRecords:null
                                              , defaultSort:null
                                              , defaultNavigationProperty:null
                                              , sourceTypeName:null
                                              , length:null
                                              , length8:null
                                              , relationName:null
                                              , relationPartner:null
                                              , logicalName: null
                                              , isReadOnly:true
                                              , isInlinable:null
                                              , isHierarchic:null
                                              , defaultDodge: null
                                              , relationType: null
                                              , sequence: null
                                              );

                                       // Division is an int32 with isKeyValue false,
                                       // showInDefaultSelect false and isReadOnly false. In this
                                       // container it is the only column that is not read-only and
                                       // the only one left out of the default select. Its name
                                       // matches the {division} placeholder in both URLs above,
                                       // but nothing in this method connects the two. The column
                                       // is registered exactly like any other field, and the
                                       // placeholder is passed on as literal text inside the URL
                                       // strings. MsTeamsReferences registers Division with
                                       // identical flags.
                                       provider.AddField(
                                             owner
                                           , executionOptions
                                           , sqlExecutionStep                                              
                                           , containerDefinition
                                           , "Division"                
                                           , type: "int32"                                           
                                           , isKeyValue: false
                                           , defaultLabel:null
                                           , width: null
                                           , justification: null
                                           , pattern: null
                                           , format: null
                                           , format8: null
                                           , formatUpper: null
                                           , getValueDelegate:null
                                           , showInDefaultSelect:false
                                           , maximumOfRecords:null
                                           , defaultSort:null
                                           , defaultNavigationProperty:null
                                           , sourceTypeName:null
                                           , length:null
                                           , length8:null
                                           , relationName:null
                                           , relationPartner:null
                                           , logicalName: null
                                           , isReadOnly:false
                                           , isInlinable:null
                                           , isHierarchic:null
                                           , defaultDodge: null
                                           , relationType: null
                                           , sequence: null
                                           );

                                        // EndDateTime is registered as "datetime", non-key, shown
                                        // by default and read-only. Only four type strings occur
                                        // in this method: "string", "int32", "datetime" and
                                        // "guid". The two datetime columns, EndDateTime and
                                        // StartDateTime, both belong to this container, and
                                        // neither of the other two containers has a datetime
                                        // column. Because the type is passed as free text rather
                                        // than an enum, a misspelt type would not be caught by the
                                        // compiler. Only the provider's own handling would see it.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "EndDateTime"                
                                            , type: "datetime"                                            
                                            , isKeyValue: false
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords:null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:true
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                        // EntityId is a guid, non-key, shown by default and
                                        // read-only. In this container every guid column, namely
                                        // EntityId, ID, TabId and TenantId, is registered with
                                        // isKeyValue false and isReadOnly true. MsTeamsReferences
                                        // registers EntityId with the same four flags. There the
                                        // only guid column with a different key flag is GroupId.
                                        provider.AddField(
                                                  owner
                                                , executionOptions
                                                , sqlExecutionStep                                              
                                                , containerDefinition
                                                , "EntityId"                
                                                , type: "guid"                                              
                                                , isKeyValue: false
                                                , defaultLabel:null
                                                , width: null
                                                , justification: null
                                                , pattern: null
                                                , format: null
                                                , format8: null
                                                , formatUpper: null
                                                , getValueDelegate:null
                                                , showInDefaultSelect:true
                                                , maximumOfRecords:null
                                                , defaultSort:null
                                                , defaultNavigationProperty:null
                                                , sourceTypeName:null
                                                , length:null
                                                , length8:null
                                                , relationName:null
                                                , relationPartner:null
                                                , logicalName: null
                                                , isReadOnly:true
                                                , isInlinable:null
                                                , isHierarchic:null
                                                , defaultDodge: null
                                                , relationType: null
                                                , sequence: null
                                                );

                                        // EntityType is a string registered with isKeyValue true,
                                        // which follows this container's pattern: every string
                                        // column here, namely ChatId, Deeplink, EntityType,
                                        // JoinWebUrl, MeetingId and Subject, carries isKeyValue
                                        // true. It appears next to EntityId in both MsTeams
                                        // containers. In MsTeamsReferences, EntityType becomes
                                        // writable while EntityId stays read-only. The pair
                                        // therefore does not share flags across containers.
                                        provider.AddField(
                                                  owner
                                                , executionOptions
                                                , sqlExecutionStep                                              
                                                , containerDefinition
                                                , "EntityType"                
                                                , type: "string"                                              
                                                , isKeyValue: true
                                                , defaultLabel:null
                                                , width: null
                                                , justification: null
                                                , pattern: null
                                                , format: null
                                                , format8: null
                                                , formatUpper: null
                                                , getValueDelegate:null
                                                , showInDefaultSelect:true
                                                , maximumOfRecords:null
                                                , defaultSort:null
                                                , defaultNavigationProperty:null
                                                , sourceTypeName:null
                                                , length:null
                                                , length8:null
                                                , relationName:null
                                                , relationPartner:null
                                                , logicalName: null
                                                , isReadOnly:true
                                                , isInlinable:null
                                                , isHierarchic:null
                                                , defaultDodge: null
                                                , relationType: null
                                                , sequence: null
                                                );

                                       // ID is a guid with isKeyValue false, yet it is the column
                                       // named by defaultSort in the AddODataEntity call above.
                                       // Sorting and key flags are separate arguments, so the sort
                                       // column does not have to be key-flagged. The entity call
                                       // names "ID" before this AddField registers it. The two
                                       // strings must match exactly, including the uppercase
                                       // spelling. Renaming the column here without changing
                                       // defaultSort would leave the default sort naming a column
                                       // this method never registers.
                                       provider.AddField(
                                             owner
                                           , executionOptions
                                           , sqlExecutionStep                                              
                                           , containerDefinition
                                           , "ID"                
                                           , type: "guid"                                           
                                           , isKeyValue: false
                                           , defaultLabel:null
                                           , width: null
                                           , justification: null
                                           , pattern: null
                                           , format: null
                                           , format8: null
                                           , formatUpper: null
                                           , getValueDelegate:null
                                           , showInDefaultSelect:true
                                           , maximumOfRecords:null
                                           , defaultSort:null
                                           , defaultNavigationProperty:null
                                           , sourceTypeName:null
                                           , length:null
                                           , length8:null
                                           , relationName:null
                                           , relationPartner:null
                                           , logicalName: null
                                           , isReadOnly:true
                                           , isInlinable:null
                                           , isHierarchic:null
                                           , defaultDodge: null
                                           , relationType: null
                                           , sequence: null
                                           );

                                        // JoinWebUrl is a string, key-flagged, shown by default
                                        // and read-only. Of the three containers, only
                                        // MsTeamsMeetingReferences registers it. The
                                        // meeting-specific columns JoinWebUrl, Subject,
                                        // StartDateTime and EndDateTime occur only in this
                                        // container. The remaining nine columns here reappear in
                                        // MsTeamsReferences under the same names.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "JoinWebUrl"                
                                            , type: "string"                                            
                                            , isKeyValue: true
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords: null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:true
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                        // MeetingId is a string with isKeyValue true and
                                        // isReadOnly true. MsTeamsReferences registers MeetingId
                                        // as well, with the same type and key flag but with
                                        // isReadOnly false. Because each call binds to a different
                                        // containerDefinition, the two columns are separate
                                        // registrations that happen to share a name.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "MeetingId"                
                                            , type: "string"                                            
                                            , isKeyValue: true
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords:null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:true
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                       // StartDateTime mirrors EndDateTime: "datetime", non-key,
                                       // shown by default, read-only. Both datetime columns in
                                       // this method use identical flags, so a change meant to
                                       // treat the start and end of a meeting alike has to touch
                                       // both calls. Alphabetical listing puts StartDateTime after
                                       // MeetingId rather than next to EndDateTime. As with every
                                       // call here, sequence is null, so this method passes no
                                       // explicit position for the column.
                                       provider.AddField(
                                             owner
                                           , executionOptions
                                           , sqlExecutionStep                                              
                                           , containerDefinition
                                           , "StartDateTime"                
                                           , type: "datetime"                                           
                                           , isKeyValue: false
                                           , defaultLabel:null
                                           , width: null
                                           , justification: null
                                           , pattern: null
                                           , format: null
                                           , format8: null
                                           , formatUpper: null
                                           , getValueDelegate:null
                                           , showInDefaultSelect:true
                                           , maximumOfRecords:null
                                           , defaultSort:null
                                           , defaultNavigationProperty:null
                                           , sourceTypeName:null
                                           , length:null
                                           , length8:null
                                           , relationName:null
                                           , relationPartner:null
                                           , logicalName: null
                                           , isReadOnly:true
                                           , isInlinable:null
                                           , isHierarchic:null
                                           , defaultDodge: null
                                           , relationType: null
                                           , sequence: null
                                           );

                                        // Subject is a string, key-flagged, shown by default and
                                        // read-only. It occurs only in this container. Like the
                                        // other string columns here, it gets no length or length8
                                        // value; both are passed as null, and the method supplies
                                        // no size limit for the column.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "Subject"                
                                            , type: "string"                                            
                                            , isKeyValue: true
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords:null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:true
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                        // TabId is a guid, non-key, shown by default and
                                        // read-only. MsTeamsReferences registers TabId with
                                        // exactly the same type and four flags. It and TenantId
                                        // are the only columns whose registration is identical in
                                        // both MsTeams containers apart from Division and
                                        // EntityId.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "TabId"                
                                            , type: "guid"                                            
                                            , isKeyValue: false
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords:null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:true
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                         // TenantId is a guid, non-key, shown by default and
                                         // read-only. It is the thirteenth and last column of
                                         // MsTeamsMeetingReferences. Right after this call,
                                         // containerName is reassigned and containerDefinition is
                                         // overwritten. Any further column for this container
                                         // therefore has to be added above that reassignment, or
                                         // it will attach to the next container instead.
                                         provider.AddField(
                                               owner
                                             , executionOptions
                                             , sqlExecutionStep                                              
                                             , containerDefinition
                                             , "TenantId"                
                                             , type: "guid"                                             
                                             , isKeyValue: false
                                             , defaultLabel:null
                                             , width: null
                                             , justification: null
                                             , pattern: null
                                             , format: null
                                             , format8: null
                                             , formatUpper: null
                                             , getValueDelegate:null
                                             , showInDefaultSelect:true
                                             , maximumOfRecords:null
                                             , defaultSort:null
                                             , defaultNavigationProperty:null
                                             , sourceTypeName:null
                                             , length:null
                                             , length8:null
                                             , relationName:null
                                             , relationPartner:null
                                             , logicalName: null
                                             , isReadOnly:true
                                             , isInlinable:null
                                             , isHierarchic:null
                                             , defaultDodge: null
                                             , relationType: null
                                             , sequence: null
                                             );
                                             
      // Switching containerName is what moves the following block onto a new container. This
      // assignment has to come before the next AddODataEntity call, because the interpolated
      // getRelativeUrl reads containerName when that call's arguments are evaluated. subCatalog is
      // not changed, so the new container stays in the same OfficeApp subcatalog and keeps the
      // same /officeapp/ segment.
      containerName = "MsTeamsReferences";
      
      // Registers MsTeamsReferences and replaces containerDefinition, so the next sixteen AddField
      // calls attach here instead of to MsTeamsMeetingReferences. Worked URL:
      // "/api/v1/{division}/officeapp/MsTeamsReferences". The metadata URL,
      // "/api/v1/{division}/officeapp/$metadata", is the same string as the first container's,
      // because it depends only on subCatalog. supportsPaginationOverride is false here, while
      // defaultSort stays "ID". All three containers pass identical values for page size 10, cache
      // timeout 3600, cache-get wait 300 and concurrent request limit 300. They differ only in
      // name, label, pagination flag and default sort.
      containerDefinition = provider.AddODataEntity(
                                                    owner
                                                  , executionOptions
                                                  , sqlExecutionStep
                                                  , dataContainerMetadata
                                                  , catalogName
                                                  , subCatalog
                                                  , containerName
                                                  , type: "table"
                                                  , defaultLabel:"{res:fenladex_eol_ms_teams_references}"
                                                
                                                  , getRelativeUrl:$"/api/v1/{{division}}/{subCatalog.ToLower()}/{containerName}"
                                                  , getMetadataRelativeUrl:$"/api/v1/{{division}}/{subCatalog.ToLower()}/$metadata"
                                                  
                                                  , postRelativeUrl:null                                                  
                                                  
                                                  , supportsPaginationOverride:false

                                                  , defaultSort:"ID"
                                                  
                                                  , fieldSelectionMethod:ODataFieldSelectionMethod.Required
                                                  
                                                  , defaultpageSize:10
                                                  , defaultCacheTimeout:3600
                                                  , defaultCacheGetWaitTimeout:300
                                                  , defaultConcurrentRequestLimit:300
                                                  );

                                       // First of sixteen MsTeamsReferences columns: ChannelId, a
                                       // string with isKeyValue true and isReadOnly false. In this
                                       // container the writable columns are exactly the string
                                       // columns and the int32 Division column. Every guid column
                                       // (EntityId, GroupId, ID, TabId, TenantId) is registered
                                       // read-only. Every column except Division is shown by
                                       // default, just as in the first container.
                                       provider.AddField(
                                             owner
                                           , executionOptions
                                           , sqlExecutionStep                                              
                                           , containerDefinition
                                           , "ChannelId"                
                                           , type: "string"                                           
                                           , isKeyValue: true
                                           , defaultLabel: null
                                           , width: null
                                           , justification: null
                                           , pattern: null
                                           , format: null
                                           , format8: null
                                           , formatUpper: null
                                           , getValueDelegate:null
                                           , showInDefaultSelect:true
                                           , maximumOfRecords: null
                                           , defaultSort:null
                                           , defaultNavigationProperty:null
                                           , sourceTypeName:null
                                           , length:null
                                           , length8:null
                                           , relationName:null
                                           , relationPartner:null
                                           , logicalName: null
                                           , isReadOnly:false
                                           , isInlinable:null
                                           , isHierarchic:null
                                           , defaultDodge: null
                                           , relationType: null
                                           , sequence: null
                                           );

                                        // ChannelMembershipType is a string, key-flagged, shown by
                                        // default and writable. The three Channel columns,
                                        // ChannelId, ChannelMembershipType and ChannelName, occur
                                        // only in this container. They share identical flags, so
                                        // none of them is distinguished from the others in this
                                        // registration.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "ChannelMembershipType"                
                                            , type: "string"                                            
                                            , isKeyValue: true
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords: null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:false
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                        // ChannelName is a string, key-flagged, shown by default
                                        // and writable. Its flags match its two Channel siblings.
                                        // In the ordinal order used for the column list,
                                        // ChannelName follows ChannelMembershipType because 'N'
                                        // sorts after 'M'. ChatId follows all three, because
                                        // "Chan" sorts before "Chat".
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "ChannelName"                
                                            , type: "string"                                            
                                            , isKeyValue: true
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords: null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:false
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                        // ChatId reappears here with the same type and key flag as
                                        // in MsTeamsMeetingReferences, but with isReadOnly false
                                        // instead of true. It is registered against the current
                                        // containerDefinition, so it belongs to MsTeamsReferences
                                        // only and does not affect the earlier ChatId. The same
                                        // holds for every name the two MsTeams containers share.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "ChatId"                
                                            , type: "string"                                            
                                            , isKeyValue: true
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords: null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:false
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                        // Deeplink here is a string, key-flagged, shown by default
                                        // and writable. In MsTeamsMeetingReferences the same
                                        // column is read-only. That difference in isReadOnly, with
                                        // type and key flag unchanged, also applies to ChatId,
                                        // EntityType and MeetingId in this container.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "Deeplink"                
                                            , type: "string"                                            
                                            , isKeyValue: true
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords:null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:false
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                       // Division is registered exactly as in the first container:
                                       // int32, non-key, hidden from the default select and
                                       // writable. In this container it is the only column with
                                       // showInDefaultSelect false, and it is the only non-string
                                       // column that is writable.
                                       provider.AddField(
                                             owner
                                           , executionOptions
                                           , sqlExecutionStep                                              
                                           , containerDefinition
                                           , "Division"                
                                           , type: "int32"                                           
                                           , isKeyValue: false
                                           , defaultLabel:null
                                           , width: null
                                           , justification: null
                                           , pattern: null
                                           , format: null
                                           , format8: null
                                           , formatUpper: null
                                           , getValueDelegate:null
                                           , showInDefaultSelect:false
                                           , maximumOfRecords:null
                                           , defaultSort:null
                                           , defaultNavigationProperty:null
                                           , sourceTypeName:null
                                           , length:null
                                           , length8:null
                                           , relationName:null
                                           , relationPartner:null
                                           , logicalName: null
                                           , isReadOnly:false
                                           , isInlinable:null
                                           , isHierarchic:null
                                           , defaultDodge: null
                                           , relationType: null
                                           , sequence: null
                                           );

                                        // EntityId is a guid, non-key, shown by default and
                                        // read-only. Its flags are the same as in
                                        // MsTeamsMeetingReferences, and it stays read-only here
                                        // even though its neighbour EntityType is now writable.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "EntityId"                
                                            , type: "guid"                                            
                                            , isKeyValue: false
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords:null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:true
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                        // EntityType is a string, key-flagged, shown by default
                                        // and now writable. In this container every string column
                                        // carries isKeyValue true and isReadOnly false. The same
                                        // key pattern holds for MsTeamsMeetingReferences, whose
                                        // strings, however, are all read-only.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "EntityType"                
                                            , type: "string"                                            
                                            , isKeyValue: true
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords:null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:false
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                        // GroupId is the only guid column in this method
                                        // registered with isKeyValue true. The other nine guid
                                        // registrations across both MsTeams containers all pass
                                        // false. It stays read-only like every guid column here.
                                        // It exists only in this container and sits alphabetically
                                        // between EntityType and ID.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "GroupId"                
                                            , type: "guid"                                            
                                            , isKeyValue: true
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords:null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:true
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                       // ID is a guid, non-key, shown by default and read-only,
                                       // and it is the column named by this container's
                                       // defaultSort. As in the first container, the sort column
                                       // is not key-flagged. It is registered after the entity
                                       // call that names it. The spelling "ID" has to stay in step
                                       // with defaultSort.
                                       provider.AddField(
                                             owner
                                           , executionOptions
                                           , sqlExecutionStep                                              
                                           , containerDefinition
                                           , "ID"                
                                           , type: "guid"                                           
                                           , isKeyValue: false
                                           , defaultLabel:null
                                           , width: null
                                           , justification: null
                                           , pattern: null
                                           , format: null
                                           , format8: null
                                           , formatUpper: null
                                           , getValueDelegate:null
                                           , showInDefaultSelect:true
                                           , maximumOfRecords:null
                                           , defaultSort:null
                                           , defaultNavigationProperty:null
                                           , sourceTypeName:null
                                           , length:null
                                           , length8:null
                                           , relationName:null
                                           , relationPartner:null
                                           , logicalName: null
                                           , isReadOnly:true
                                           , isInlinable:null
                                           , isHierarchic:null
                                           , defaultDodge: null
                                           , relationType: null
                                           , sequence: null
                                           );

                                        // MeetingId is a string, key-flagged, shown by default and
                                        // writable. It is the only meeting-named column this
                                        // container shares with MsTeamsMeetingReferences, where it
                                        // is registered read-only.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "MeetingId"                
                                            , type: "string"                                            
                                            , isKeyValue: true
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords:null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:false
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                        // TabId is a guid, non-key, shown by default and
                                        // read-only. Its registration is identical to the one in
                                        // the first container. Like the other guid columns here,
                                        // it keeps isReadOnly true, while the string columns
                                        // around it are writable.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "TabId"                
                                            , type: "guid"                                            
                                            , isKeyValue: false
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords:null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:true
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                       // TeamId is registered as a string, not a guid, even though
                                       // GroupId in the same container is a guid. The type string
                                       // decides how the column is declared, so values for TeamId
                                       // are described here as text. It is key-flagged, shown by
                                       // default and writable, and, with TeamName and TeamType, it
                                       // occurs only in this container.
                                       provider.AddField(
                                             owner
                                           , executionOptions
                                           , sqlExecutionStep                                              
                                           , containerDefinition
                                           , "TeamId"                
                                           , type: "string"                                           
                                           , isKeyValue: true
                                           , defaultLabel:null
                                           , width: null
                                           , justification: null
                                           , pattern: null
                                           , format: null
                                           , format8: null
                                           , formatUpper: null
                                           , getValueDelegate:null
                                           , showInDefaultSelect:true
                                           , maximumOfRecords:null
                                           , defaultSort:null
                                           , defaultNavigationProperty:null
                                           , sourceTypeName:null
                                           , length:null
                                           , length8:null
                                           , relationName:null
                                           , relationPartner:null
                                           , logicalName: null
                                           , isReadOnly:false
                                           , isInlinable:null
                                           , isHierarchic:null
                                           , defaultDodge: null
                                           , relationType: null
                                           , sequence: null
                                           );

                                        // TeamName is a string, key-flagged, shown by default and
                                        // writable, with the same flags as TeamId and TeamType. In
                                        // ordinal order, "TeamN" falls between "TeamI" and
                                        // "TeamT", and all three Team columns come before TenantId
                                        // because "Tea" sorts before "Ten".
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "TeamName"                
                                            , type: "string"                                            
                                            , isKeyValue: true
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords: null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:false
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                        // TeamType is a string, key-flagged, shown by default and
                                        // writable. It is the last writable column of
                                        // MsTeamsReferences; only TenantId follows it.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "TeamType"                
                                            , type: "string"                                            
                                            , isKeyValue: true
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords:null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:false
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                         // TenantId is a guid, non-key, shown by default and
                                         // read-only. Its registration is identical to the one in
                                         // the first container. It is the sixteenth and last
                                         // column of MsTeamsReferences. Columns for this container
                                         // must be added above the next containerName
                                         // reassignment, or they will attach to ReportingUser.
                                         provider.AddField(
                                               owner
                                             , executionOptions
                                             , sqlExecutionStep                                              
                                             , containerDefinition
                                             , "TenantId"                
                                             , type: "guid"                                             
                                             , isKeyValue: false
                                             , defaultLabel:null
                                             , width: null
                                             , justification: null
                                             , pattern: null
                                             , format: null
                                             , format8: null
                                             , formatUpper: null
                                             , getValueDelegate:null
                                             , showInDefaultSelect:true
                                             , maximumOfRecords:null
                                             , defaultSort:null
                                             , defaultNavigationProperty:null
                                             , sourceTypeName:null
                                             , length:null
                                             , length8:null
                                             , relationName:null
                                             , relationPartner:null
                                             , logicalName: null
                                             , isReadOnly:true
                                             , isInlinable:null
                                             , isHierarchic:null
                                             , defaultDodge: null
                                             , relationType: null
                                             , sequence: null
                                             );
                                             
      // The third reassignment points the shared locals at ReportingUser. As before, it must come
      // before the AddODataEntity call that reads containerName into its URL. The container still
      // sits in the OfficeApp subcatalog.
      containerName = "ReportingUser";
      
      // Registers ReportingUser; the following five AddField calls attach to the definition stored
      // here. Worked URL: "/api/v1/{division}/officeapp/ReportingUser", with the same $metadata
      // URL as the other two containers. It is the only container whose defaultSort is not "ID".
      // It sorts on "UserName" instead, and it registers no ID column at all.
      // supportsPaginationOverride is false, and postRelativeUrl is null as in the other two.
      containerDefinition = provider.AddODataEntity(
                                                    owner
                                                  , executionOptions
                                                  , sqlExecutionStep
                                                  , dataContainerMetadata
                                                  , catalogName
                                                  , subCatalog
                                                  , containerName
                                                  , type: "table"
                                                  , defaultLabel:"{res:fenladex_eol_reporting_user}"
                                                
                                                  , getRelativeUrl:$"/api/v1/{{division}}/{subCatalog.ToLower()}/{containerName}"
                                                  , getMetadataRelativeUrl:$"/api/v1/{{division}}/{subCatalog.ToLower()}/$metadata"
                                                  
                                                  , postRelativeUrl:null                                                  
                                                  
                                                  , supportsPaginationOverride:false

                                                  , defaultSort:"UserName"
                                                  
                                                  , fieldSelectionMethod:ODataFieldSelectionMethod.Required
                                                  
                                                  , defaultpageSize:10
                                                  , defaultCacheTimeout:3600
                                                  , defaultCacheGetWaitTimeout:300
                                                  , defaultConcurrentRequestLimit:300
                                                  );

                                        // First of five ReportingUser columns: ApplicationIntent,
                                        // a string with isKeyValue true, shown by default and
                                        // writable. Every column in this container is a string,
                                        // shown by default and writable. This is the only
                                        // container that marks no column read-only and none hidden
                                        // from the default select.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "ApplicationIntent"                
                                            , type: "string"                                            
                                            , isKeyValue: true
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords: null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:false
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                         // Database is a string, key-flagged, shown by default and
                                         // writable. Its flags are the same as ApplicationIntent,
                                         // Password and Server. Of the five ReportingUser columns,
                                         // only UserName differs, and only in its key flag.
                                         provider.AddField(
                                               owner
                                             , executionOptions
                                             , sqlExecutionStep                                              
                                             , containerDefinition
                                             , "Database"                
                                             , type: "string"                                             
                                             , isKeyValue: true
                                             , defaultLabel:null
                                             , width: null
                                             , justification: null
                                             , pattern: null
                                             , format: null
                                             , format8: null
                                             , formatUpper: null
                                             , getValueDelegate:null
                                             , showInDefaultSelect:true
                                             , maximumOfRecords:null
                                             , defaultSort:null
                                             , defaultNavigationProperty:null
                                             , sourceTypeName:null
                                             , length:null
                                             , length8:null
                                             , relationName:null
                                             , relationPartner:null
                                             , logicalName: null
                                             , isReadOnly:false
                                             , isInlinable:null
                                             , isHierarchic:null
                                             , defaultDodge: null
                                             , relationType: null
                                             , sequence: null
                                             );

                                        // Password is registered with the same arguments as its
                                        // siblings: string, isKeyValue true, showInDefaultSelect
                                        // true, isReadOnly false. Nothing in this call gives it
                                        // any handling of its own. Every formatting, length and
                                        // getValueDelegate argument is null, exactly as for the
                                        // other columns.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "Password"                
                                            , type: "string"                                            
                                            , isKeyValue: true
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords: null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:false
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );

                                         // Server is a string, key-flagged, shown by default and
                                         // writable, with the same flags as Database. It sits
                                         // between Password and UserName in the ordinal column
                                         // order.
                                         provider.AddField(
                                               owner
                                             , executionOptions
                                             , sqlExecutionStep                                              
                                             , containerDefinition
                                             , "Server"                
                                             , type: "string"                                             
                                             , isKeyValue: true
                                             , defaultLabel:null
                                             , width: null
                                             , justification: null
                                             , pattern: null
                                             , format: null
                                             , format8: null
                                             , formatUpper: null
                                             , getValueDelegate:null
                                             , showInDefaultSelect:true
                                             , maximumOfRecords:null
                                             , defaultSort:null
                                             , defaultNavigationProperty:null
                                             , sourceTypeName:null
                                             , length:null
                                             , length8:null
                                             , relationName:null
                                             , relationPartner:null
                                             , logicalName: null
                                             , isReadOnly:false
                                             , isInlinable:null
                                             , isHierarchic:null
                                             , defaultDodge: null
                                             , relationType: null
                                             , sequence: null
                                             );

                                        // UserName is the only string column in this method
                                        // registered with isKeyValue false, and it is the column
                                        // named by ReportingUser's defaultSort. As with ID in the
                                        // other containers, the sort column is not key-flagged,
                                        // and its spelling must match the defaultSort string
                                        // exactly. This is the last call of the method, so no
                                        // registration follows it for any container.
                                        provider.AddField(
                                              owner
                                            , executionOptions
                                            , sqlExecutionStep                                              
                                            , containerDefinition
                                            , "UserName"                
                                            , type: "string"                                            
                                            , isKeyValue: false
                                            , defaultLabel:null
                                            , width: null
                                            , justification: null
                                            , pattern: null
                                            , format: null
                                            , format8: null
                                            , formatUpper: null
                                            , getValueDelegate:null
                                            , showInDefaultSelect:true
                                            , maximumOfRecords: null
                                            , defaultSort:null
                                            , defaultNavigationProperty:null
                                            , sourceTypeName:null
                                            , length:null
                                            , length8:null
                                            , relationName:null
                                            , relationPartner:null
                                            , logicalName: null
                                            , isReadOnly:false
                                            , isInlinable:null
                                            , isHierarchic:null
                                            , defaultDodge: null
                                            , relationType: null
                                            , sequence: null
                                            );
    }    
    #endregion
  }
}
