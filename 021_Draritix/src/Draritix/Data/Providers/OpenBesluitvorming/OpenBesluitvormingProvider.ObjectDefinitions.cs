using System.Web;

using Newtonsoft.Json;

using App.Discretion;

using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.OpenBesluitvorming;

/// <summary>
/// Provider for the open data of the Open Besluitvorming platform.
///
/// The requests are throttled after the response header RateLimit-Remaining.
/// </summary>
public partial class OpenBesluitvormingProvider : JsonProviderFromHttpBase, IFileManagementProvider, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
{
    /// <summary>
    /// Registers the row cursors under "Entities". All of them read /api/entities and take one
    /// entity id as input. The text given to CreateEntityIdParameters names the kind of id: a
    /// meeting for the meeting cursors and for RecordingSegmentsById, a document for DocumentById
    /// and DocumentTextById, and a motion for MotionById. Single-row cursors name entity_id as
    /// their search column. The multi-row ones name none and instead list the columns that together
    /// tell their rows apart.
    /// </summary>
    private void DefineMeetingObjects(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
        /* Begin: Row Cursor MeetingById */
        var meetingById = AddObjectDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            "Entities",
            /* Name of 'MetaId' 'RC_Function_Row_Name_Column_Name_MeetingById' */"MeetingById",
            ExportEntity.MeetingById,
            /* Name of 'MetaId' 'RC_Function_Row_Name_Object_Name_MeetingById' */"fenladex_obv_meeting_by_id",
            "/api/entities",
            false,
            /* Name of 'MetaId' 'RC_Function_Row_Name_Search_Column_Name_N/A' */"entity_id",
            null,
            CreateEntityIdParameters(owner, executionOptions, "meeting"),
            1L,
            /* Name of 'MetaId' 'Description_Table_Row_Cursor_MeetingById' */"One meeting as the platform shows it. One request per call; a removed or unknown id answers no rows.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_entity_id' */"entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_entity_id' */"The meeting.");

        // Holds a fixed value per cursor: Meeting, Document or Motion.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_entity_type' */"entity_type",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_entity_type' */"Meeting.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingById,
            /* Name of 'MetaId' 'Column_Post_Name_title' */"title",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_entity_title' */"The title.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingById,
            /* Name of 'MetaId' 'Column_Post_Name_organization' */"organization",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_entity_organization' */"The name of the organisation.");

        // Stored in UTC. Dutch local time is one hour ahead in winter and two in summer, so 18:00
        // UTC in July is 20:00 local.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingById,
            /* Name of 'MetaId' 'Column_Post_Name_sort_date' */"sort_date",
            /* Name of 'MetaId' 'Data_Type_DateTime' */"datetime",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_meeting_sort_date' */"The start of the meeting, UTC.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingById,
            /* Name of 'MetaId' 'Column_Post_Name_source_url' */"source_url",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_meeting_source_url' */"The page of the meeting at the source system, with documents published after the last import and the live stream.");
        /* End: Row Cursor MeetingById */

        /* Begin: Row Cursor DocumentById */
        var documentById = AddObjectDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            "Entities",
            /* Name of 'MetaId' 'RC_Function_Row_Name_Column_Name_DocumentById' */"DocumentById",
            ExportEntity.DocumentById,
            /* Name of 'MetaId' 'RC_Function_Row_Name_Object_Name_DocumentById' */"fenladex_obv_document_by_id",
            "/api/entities",
            false,
            /* Name of 'MetaId' 'RC_Function_Row_Name_Search_Column_Name_N/A' */"entity_id",
            null,
            CreateEntityIdParameters(owner, executionOptions, "document"),
            1L,
            /* Name of 'MetaId' 'Description_Table_Row_Cursor_DocumentById' */"One document as the platform shows it, without its text; the text is DocumentTextById. One request per call; a removed or unknown id answers no rows.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_entity_id' */"entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_entity_id' */"The document.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_entity_type' */"entity_type",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_entity_type' */"Document.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentById,
            /* Name of 'MetaId' 'Column_Post_Name_title' */"title",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_entity_title' */"The title.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentById,
            /* Name of 'MetaId' 'Column_Post_Name_organization' */"organization",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_entity_organization' */"The name of the organisation.");

        // The date of the last meeting that discussed the document, not the date the document
        // itself carries.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentById,
            /* Name of 'MetaId' 'Column_Post_Name_sort_date' */"sort_date",
            /* Name of 'MetaId' 'Data_Type_DateTime' */"datetime",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_sort_date' */"The start of the meeting at which it was last discussed, UTC.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentById,
            /* Name of 'MetaId' 'Column_Post_Name_content_type' */"content_type",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_content_type' */"The kind of file.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentById,
            /* Name of 'MetaId' 'Column_Post_Name_download_url' */"download_url",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_download_url' */"The copy of the file the platform keeps.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentById,
            /* Name of 'MetaId' 'Column_Post_Name_meeting_entity_id' */"meeting_entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_meeting_entity_id' */"The meeting.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentById,
            /* Name of 'MetaId' 'Column_Post_Name_source_url' */"source_url",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_source_url' */"The file at the source system.");
        /* End: Row Cursor DocumentById */

        /* Begin: Row Cursor MotionById */
        var motionById = AddObjectDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            "Entities",
            /* Name of 'MetaId' 'RC_Function_Row_Name_Column_Name_MotionById' */"MotionById",
            ExportEntity.MotionById,
            /* Name of 'MetaId' 'RC_Function_Row_Name_Object_Name_MotionById' */"fenladex_obv_motion_by_id",
            "/api/entities",
            false,
            /* Name of 'MetaId' 'RC_Function_Row_Name_Search_Column_Name_N/A' */"entity_id",
            null,
            CreateEntityIdParameters(owner, executionOptions, "motion"),
            1L,
            /* Name of 'MetaId' 'Description_Table_Row_Cursor_MotionById' */"One motion with its outcome. One request per call; a removed or unknown id answers no rows.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            motionById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_entity_id' */"entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_entity_id' */"The motion.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            motionById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_entity_type' */"entity_type",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_entity_type' */"Motion.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            motionById,
            /* Name of 'MetaId' 'Column_Post_Name_title' */"title",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_entity_title' */"The title.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            motionById,
            /* Name of 'MetaId' 'Column_Post_Name_organization' */"organization",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_entity_organization' */"The name of the organisation.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            motionById,
            /* Name of 'MetaId' 'Column_Post_Name_sort_date' */"sort_date",
            /* Name of 'MetaId' 'Data_Type_DateTime' */"datetime",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_sort_date' */"The meeting at which it was last discussed, UTC.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            motionById,
            /* Name of 'MetaId' 'Column_Post_Name_motion_type' */"motion_type",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_motion_type' */"Motion or amendment.");

        // Free text from the source. Filter on result instead when comparing motions across
        // councils.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            motionById,
            /* Name of 'MetaId' 'Column_Post_Name_status' */"status",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_status' */"The outcome as the source system words it.");

        // One of five fixed words. Anything the source words otherwise ends up as overig, while
        // status keeps the original wording.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            motionById,
            /* Name of 'MetaId' 'Column_Post_Name_result' */"result",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_result' */"The outcome normalised: aangenomen, verworpen, ingetrokken, aangehouden or overig.");

        // Null means no count is known, which is not the same as zero votes.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            motionById,
            /* Name of 'MetaId' 'Column_Post_Name_votes_in_favour' */"votes_in_favour",
            /* Name of 'MetaId' 'Data_Type_Number' */"int32",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_votes_in_favour' */"The number of votes in favour.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            motionById,
            /* Name of 'MetaId' 'Column_Post_Name_votes_against' */"votes_against",
            /* Name of 'MetaId' 'Data_Type_Number' */"int32",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_votes_against' */"The number of votes against.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            motionById,
            /* Name of 'MetaId' 'Column_Post_Name_meeting_entity_id' */"meeting_entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_meeting_entity_id' */"The meeting.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            motionById,
            /* Name of 'MetaId' 'Column_Post_Name_agenda_item_id' */"agenda_item_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_agenda_item_id' */"The agenda item.");

        // Can be passed as entity_id to DocumentPdfById and DocumentTextById, which both take a
        // document id.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            motionById,
            /* Name of 'MetaId' 'Column_Post_Name_pdf_entity_id' */"pdf_entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_pdf_entity_id' */"The document with the text, for DocumentPdfById and DocumentTextById.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            motionById,
            /* Name of 'MetaId' 'Column_Post_Name_download_url' */"download_url",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_download_url' */"The file with the text.");
        /* End: Row Cursor MotionById */

        /* Begin: Row Cursor MeetingAgendaItemsById */
        var meetingAgendaItemsById = AddObjectDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            "Entities",
            /* Name of 'MetaId' 'RC_Function_Row_Name_Column_Name_MeetingAgendaItemsById' */"MeetingAgendaItemsById",
            ExportEntity.MeetingAgendaItemsById,
            /* Name of 'MetaId' 'RC_Function_Row_Name_Object_Name_MeetingAgendaItemsById' */"fenladex_obv_meeting_agenda_items_by_id",
            "/api/entities",
            false,
            null,
            new string[] { "meeting_entity_id", "agenda_item_id" },
            CreateEntityIdParameters(owner, executionOptions, "meeting"),
            20L,
            /* Name of 'MetaId' 'Description_Table_Row_Cursor_MeetingAgendaItemsById' */"The agenda of one meeting, sub-items included. One request per call; a removed or unknown id answers no rows.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingAgendaItemsById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_meeting_entity_id' */"meeting_entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_meeting_entity_id' */"The meeting.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingAgendaItemsById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_agenda_item_id' */"agenda_item_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_agenda_item_id' */"The agenda item.");

        // Null for a top-level item. Otherwise it holds the agenda_item_id of the item above it.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingAgendaItemsById,
            /* Name of 'MetaId' 'Column_Post_Name_parent_agenda_item_id' */"parent_agenda_item_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_agenda_item_parent_agenda_item_id' */"The item this one is a sub-item of.");

        // Order the agenda by this number, not by item_number. item_number is text as printed, so
        // "10" sorts before "2".
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingAgendaItemsById,
            /* Name of 'MetaId' 'Column_Post_Name_sort_order' */"sort_order",
            /* Name of 'MetaId' 'Data_Type_Number' */"int32",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_agenda_item_sort_order' */"The position on the agenda.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingAgendaItemsById,
            /* Name of 'MetaId' 'Column_Post_Name_item_number' */"item_number",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_agenda_item_item_number' */"The number as printed.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingAgendaItemsById,
            /* Name of 'MetaId' 'Column_Post_Name_title' */"title",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_agenda_title' */"The title.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingAgendaItemsById,
            /* Name of 'MetaId' 'Column_Post_Name_description' */"description",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_agenda_item_description' */"The description.");

        // A heading only groups the items below it on the agenda.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingAgendaItemsById,
            /* Name of 'MetaId' 'Column_Post_Name_is_heading' */"is_heading",
            /* Name of 'MetaId' 'Data_Type_Boolean' */"boolean",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_agenda_item_is_heading' */"Whether it is only a heading.");

        // Never null, unlike the other agenda columns. A top-level item has depth 0 and a sub-item
        // of it has depth 1.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingAgendaItemsById,
            /* Name of 'MetaId' 'Column_Post_Name_depth' */"depth",
            /* Name of 'MetaId' 'Data_Type_Number' */"int32",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_agenda_item_depth' */"0 at the top.");
        /* End: Row Cursor MeetingAgendaItemsById */

        /* Begin: Row Cursor MeetingDocumentsById */
        var meetingDocumentsById = AddObjectDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            "Entities",
            /* Name of 'MetaId' 'RC_Function_Row_Name_Column_Name_MeetingDocumentsById' */"MeetingDocumentsById",
            ExportEntity.MeetingDocumentsById,
            /* Name of 'MetaId' 'RC_Function_Row_Name_Object_Name_MeetingDocumentsById' */"fenladex_obv_meeting_documents_by_id",
            "/api/entities",
            false,
            null,
            new string[] { "meeting_entity_id", "agenda_item_id", "document_entity_id" },
            CreateEntityIdParameters(owner, executionOptions, "meeting"),
            30L,
            /* Name of 'MetaId' 'Description_Table_Row_Cursor_MeetingDocumentsById' */"The documents on the agenda of one meeting. One request per call; a removed or unknown id answers no rows.");

        // The key holds meeting, agenda item and document. A document listed under two agenda
        // items therefore comes back as two rows.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingDocumentsById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_meeting_entity_id' */"meeting_entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_meeting_entity_id' */"The meeting.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingDocumentsById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_agenda_item_id' */"agenda_item_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_agenda_item_id' */"The agenda item.");

        // Can be passed as entity_id to DocumentById, DocumentTextById, DocumentPdfById and
        // DocumentPageImageById.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingDocumentsById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_document_entity_id' */"document_entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_document_entity_id' */"The document.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingDocumentsById,
            /* Name of 'MetaId' 'Column_Post_Name_name' */"name",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_name' */"The name of the document.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingDocumentsById,
            /* Name of 'MetaId' 'Column_Post_Name_file_name' */"file_name",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_file_name' */"The name of the file.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingDocumentsById,
            /* Name of 'MetaId' 'Column_Post_Name_content_type' */"content_type",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_content_type' */"The kind of file.");

        // The file at the source system can change or vanish there. download_url points at the
        // platform's own copy instead.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingDocumentsById,
            /* Name of 'MetaId' 'Column_Post_Name_original_url' */"original_url",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_original_url' */"The file at the source system.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingDocumentsById,
            /* Name of 'MetaId' 'Column_Post_Name_download_url' */"download_url",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_download_url' */"The copy the platform keeps.");
        /* End: Row Cursor MeetingDocumentsById */

        /* Begin: Row Cursor MeetingMotionsById */
        var meetingMotionsById = AddObjectDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            "Entities",
            /* Name of 'MetaId' 'RC_Function_Row_Name_Column_Name_MeetingMotionsById' */"MeetingMotionsById",
            ExportEntity.MeetingMotionsById,
            /* Name of 'MetaId' 'RC_Function_Row_Name_Object_Name_MeetingMotionsById' */"fenladex_obv_meeting_motions_by_id",
            "/api/entities",
            false,
            null,
            new string[] { "meeting_entity_id", "motion_entity_id" },
            CreateEntityIdParameters(owner, executionOptions, "meeting"),
            0L,
            /* Name of 'MetaId' 'Description_Table_Row_Cursor_MeetingMotionsById' */"The motions decided in one meeting, where the source publishes them. One request per call; a removed or unknown id answers no rows.");

        // Motions only come back where the source publishes them. A known meeting can therefore
        // answer no rows.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingMotionsById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_meeting_entity_id' */"meeting_entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_meeting_entity_id' */"The meeting.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingMotionsById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_motion_entity_id' */"motion_entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_motion_entity_id' */"The motion.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingMotionsById,
            /* Name of 'MetaId' 'Column_Post_Name_name' */"name",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_name' */"The name of the motion.");

        // Uses the same normalised values as result in MotionById.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingMotionsById,
            /* Name of 'MetaId' 'Column_Post_Name_result' */"result",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_result' */"The outcome normalised.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingMotionsById,
            /* Name of 'MetaId' 'Column_Post_Name_votes_in_favour' */"votes_in_favour",
            /* Name of 'MetaId' 'Data_Type_Number' */"int32",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_votes_in_favour' */"The number of votes in favour.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingMotionsById,
            /* Name of 'MetaId' 'Column_Post_Name_votes_against' */"votes_against",
            /* Name of 'MetaId' 'Data_Type_Number' */"int32",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_votes_against' */"The number of votes against.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingMotionsById,
            /* Name of 'MetaId' 'Column_Post_Name_agenda_item_id' */"agenda_item_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_agenda_item_id' */"The agenda item.");

        // Carries the same description as pdf_entity_id in MotionById: the document with the
        // motion's text.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingMotionsById,
            /* Name of 'MetaId' 'Column_Post_Name_attachment_entity_id' */"attachment_entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_attachment_entity_id' */"The document with the text.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingMotionsById,
            /* Name of 'MetaId' 'Column_Post_Name_download_url' */"download_url",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_motion_download_url' */"The file with the text.");
        /* End: Row Cursor MeetingMotionsById */

        /* Begin: Row Cursor MeetingRecordingsById */
        var meetingRecordingsById = AddObjectDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            "Entities",
            /* Name of 'MetaId' 'RC_Function_Row_Name_Column_Name_MeetingRecordingsById' */"MeetingRecordingsById",
            ExportEntity.MeetingRecordingsById,
            /* Name of 'MetaId' 'RC_Function_Row_Name_Object_Name_MeetingRecordingsById' */"fenladex_obv_meeting_recordings_by_id",
            "/api/entities",
            false,
            null,
            new string[] { "meeting_entity_id", "recording_entity_id" },
            CreateEntityIdParameters(owner, executionOptions, "meeting"),
            0L,
            /* Name of 'MetaId' 'Description_Table_Row_Cursor_MeetingRecordingsById' */"The registrations of one meeting. One request per call; a removed or unknown id answers no rows.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingRecordingsById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_meeting_entity_id' */"meeting_entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_meeting_entity_id' */"The meeting.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingRecordingsById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_recording_entity_id' */"recording_entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_recording_entity_id' */"The registration.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingRecordingsById,
            /* Name of 'MetaId' 'Column_Post_Name_media_type' */"media_type",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_recording_media_type' */"video or audio.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingRecordingsById,
            /* Name of 'MetaId' 'Column_Post_Name_stream_url' */"stream_url",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_recording_stream_url' */"The stream that can be played from any moment.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingRecordingsById,
            /* Name of 'MetaId' 'Column_Post_Name_player_url' */"player_url",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_recording_player_url' */"The page of the player of the source system.");

        // Whole seconds only, unlike the decimal segment times.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingRecordingsById,
            /* Name of 'MetaId' 'Column_Post_Name_duration_seconds' */"duration_seconds",
            /* Name of 'MetaId' 'Data_Type_Int64' */"int64",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_recording_duration_seconds' */"The length in seconds.");

        // asr marks text made by speech recognition.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            meetingRecordingsById,
            /* Name of 'MetaId' 'Column_Post_Name_transcript_kind' */"transcript_kind",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_recording_transcript_kind' */"asr for speech recognition.");
        /* End: Row Cursor MeetingRecordingsById */

        /* Begin: Row Cursor RecordingSegmentsById */
        var recordingSegmentsById = AddObjectDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            "Entities",
            /* Name of 'MetaId' 'RC_Function_Row_Name_Column_Name_RecordingSegmentsById' */"RecordingSegmentsById",
            ExportEntity.RecordingSegmentsById,
            /* Name of 'MetaId' 'RC_Function_Row_Name_Object_Name_RecordingSegmentsById' */"fenladex_obv_recording_segments_by_id",
            "/api/entities",
            false,
            null,
            new string[] { "recording_entity_id", "position" },
            CreateEntityIdParameters(owner, executionOptions, "meeting"),
            0L,
            /* Name of 'MetaId' 'Description_Table_Row_Cursor_RecordingSegmentsById' */"What was said in the registrations of one meeting, fragment by fragment. Speech recognition: names are often mangled and nobody is named as speaker, so a fragment is not a quote of a member. One request per call; a removed or unknown id answers no rows.");

        // This cursor takes a meeting id, not a recording id. Each row repeats the meeting and
        // names its recording, so the fragments of every recording of that meeting come back in
        // one call.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            recordingSegmentsById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_meeting_entity_id' */"meeting_entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_meeting_entity_id' */"The meeting.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            recordingSegmentsById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_recording_entity_id' */"recording_entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_recording_entity_id' */"The registration.");

        // Counts from 1 within one recording. Two recordings both have a position 1, so only
        // together with recording_entity_id does it tell a row apart.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            recordingSegmentsById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_position' */"position",
            /* Name of 'MetaId' 'Data_Type_Number' */"int32",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_segment_position' */"The position of the fragment, from 1.");

        // Decimal, so fractions of a second are kept. A fragment can start at 12.48 s and end at
        // 15.1 s.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            recordingSegmentsById,
            /* Name of 'MetaId' 'Column_Post_Name_start_seconds' */"start_seconds",
            /* Name of 'MetaId' 'Data_Type_Decimal' */"decimal",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_segment_start_seconds' */"Where it starts, in seconds.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            recordingSegmentsById,
            /* Name of 'MetaId' 'Column_Post_Name_end_seconds' */"end_seconds",
            /* Name of 'MetaId' 'Data_Type_Decimal' */"decimal",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_segment_end_seconds' */"Where it ends.");

        // Speech recognition output. Names are often wrong and no speaker is given, so a fragment
        // is not a quote of a member.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            recordingSegmentsById,
            /* Name of 'MetaId' 'Column_Post_Name_text' */"text",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_segment_text' */"What was said.");
        /* End: Row Cursor RecordingSegmentsById */

        /* Begin: Row Cursor DocumentTextById */
        var documentTextById = AddObjectDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            "Entities",
            /* Name of 'MetaId' 'RC_Function_Row_Name_Column_Name_DocumentTextById' */"DocumentTextById",
            ExportEntity.DocumentTextById,
            /* Name of 'MetaId' 'RC_Function_Row_Name_Object_Name_DocumentTextById' */"fenladex_obv_document_text_by_id",
            "/api/entities",
            false,
            /* Name of 'MetaId' 'RC_Function_Row_Name_Search_Column_Name_N/A' */"entity_id",
            null,
            CreateEntityIdParameters(owner, executionOptions, "document"),
            1L,
            /* Name of 'MetaId' 'Description_Table_Row_Cursor_DocumentTextById' */"The text extracted from one document, as Markdown; the first 40 pages at most, and nothing for a scan. One request per call; a removed or unknown id answers no rows.");

        // The text covers the first 40 pages at most. A scanned document yields no text, so
        // markdown_text may be null.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentTextById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_entity_id' */"entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_entity_id' */"The document.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentTextById,
            /* Name of 'MetaId' 'Column_Post_Name_title' */"title",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_entity_title' */"The title.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentTextById,
            /* Name of 'MetaId' 'Column_Post_Name_markdown_text' */"markdown_text",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_text_markdown_text' */"The text as Markdown.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentTextById,
            /* Name of 'MetaId' 'Column_Post_Name_download_url' */"download_url",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_text_download_url' */"The file it was extracted from.");
        /* End: Row Cursor DocumentTextById */
    }

    /// <summary>
    /// Registers the two file functions under "Files": the whole file and one page as an image. Per
    /// their descriptions, both are fetched once per machine and then served from the shared disk
    /// cache, so a file withdrawn later at the source can still be returned.
    /// </summary>
    private void DefineFileObjects(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
    {
        /* Begin: Table Function DocumentPdfById */
        var documentPdfById = AddObjectDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            "Files",
            /* Name of 'MetaId' 'TF_Function_Row_Name_Column_Name_DocumentPdfById' */"DocumentPdfById",
            ExportEntity.DocumentPdfById,
            /* Name of 'MetaId' 'TF_Function_Row_Name_Object_Name_DocumentPdfById' */"fenladex_obv_document_pdf_by_id",
            "/api/entities",
            false,
            /* Name of 'MetaId' 'TF_Function_Row_Name_Search_Column_Name_N/A' */"entity_id",
            null,
            CreateEntityIdParameters(owner, executionOptions, "document"),
            1L,
            /* Name of 'MetaId' 'Description_Table_Function_DocumentPdfById' */"The file of one document, mostly a PDF. Fetched once per machine and then answered from the shared disk cache, since a stored file does not change under its address. A file withdrawn later at the source can stay in that cache. One request per call; a removed or unknown id answers no rows.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentPdfById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_entity_id' */"entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_entity_id' */"The document.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentPdfById,
            /* Name of 'MetaId' 'Column_Post_Name_file_name' */"file_name",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_file_name' */"The name of the file.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentPdfById,
            /* Name of 'MetaId' 'Column_Post_Name_content_type' */"content_type",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_content_type' */"The kind of file.");

        // Int64, because a size above 2,147,483,647 bytes, the largest int32 and about 2 GiB, must
        // still fit.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentPdfById,
            /* Name of 'MetaId' 'Column_Post_Name_size_bytes' */"size_bytes",
            /* Name of 'MetaId' 'Data_Type_Int64' */"int64",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_file_size_bytes' */"The size in bytes.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentPdfById,
            /* Name of 'MetaId' 'Column_Post_Name_file_url' */"file_url",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_file_url' */"Where the file was read from.");

        // Binary and nullable. A row can carry the file's details without its contents.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentPdfById,
            /* Name of 'MetaId' 'Column_Post_Name_contents' */"contents",
            /* Name of 'MetaId' 'Data_Type_Binary' */"binary",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_contents' */"The file.");
        /* End: Table Function DocumentPdfById */

        /* Begin: Table Function DocumentPageImageById */
        var pageImageParameters = new TableFunctionParameterList(3)
        {
            CreateTableFunctionParameter(owner, executionOptions,
                /* Name of 'MetaId' 'Column_Pseudo_Name_entity_id' */"entity_id",
                true,
                /* Name of 'MetaId' 'Column_Pre_Name_entity_id' */"The document.")
        };

        // Required, and counts from 1, so the first page is 1.
        pageImageParameters.Add(new TableFunctionParameter(owner, executionOptions,
            /* Name of 'MetaId' 'Column_Pseudo_Name_page_number' */"page_number",
            /* Name of 'MetaId' 'Data_Type_Number' */"int32",
            "number",
            true,
            null,
            /* Name of 'MetaId' 'Column_Pre_Name_page_number' */"The page, from 1.",
            null,
            null,
            null,
            false));

        // Optional. 1 gives 96 dpi and 2 gives 192 dpi, which doubles width and height. An A4 page
        // of 8.27 by 11.69 inches is about 794 by 1123 pixels at scale 1 and about 1587 by 2245 at
        // scale 2.
        pageImageParameters.Add(new TableFunctionParameter(owner, executionOptions,
            /* Name of 'MetaId' 'Column_Pseudo_Name_scale' */"scale",
            /* Name of 'MetaId' 'Data_Type_Number' */"int32",
            "number",
            false,
            null,
            /* Name of 'MetaId' 'Column_Pre_Name_scale' */"1 for 96 dpi (the default), 2 for 192 dpi.",
            null,
            null,
            null,
            false));

        // Scale is part of the row key, so the same page at scale 1 and at scale 2 makes two
        // different rows.
        var documentPageImageById = AddObjectDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            dataContainerMetadata,
            "Files",
            /* Name of 'MetaId' 'TF_Function_Row_Name_Column_Name_DocumentPageImageById' */"DocumentPageImageById",
            ExportEntity.DocumentPageImageById,
            /* Name of 'MetaId' 'TF_Function_Row_Name_Object_Name_DocumentPageImageById' */"fenladex_obv_document_page_image_by_id",
            "/api/entities",
            false,
            null,
            new string[] { "entity_id", "page_number", "scale" },
            pageImageParameters,
            1L,
            /* Name of 'MetaId' 'Description_Table_Function_DocumentPageImageById' */"One page of a document as a JPEG image. Fetched once per machine and then answered from the shared disk cache. One request per call; a removed or unknown id answers no rows.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentPageImageById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_entity_id' */"entity_id",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_entity_id' */"The document.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentPageImageById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_page_number' */"page_number",
            /* Name of 'MetaId' 'Data_Type_Number' */"int32",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_document_page_image_page_number' */"The page.");

        // Never null, though the scale parameter is optional. Per the parameter text, an omitted
        // scale means 1.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentPageImageById,
            /* Name of 'MetaId' 'Column_Pseudo_Name_scale' */"scale",
            /* Name of 'MetaId' 'Data_Type_Number' */"int32",
            /* Name of 'MetaId' 'Nullable_False' */false,
            /* Name of 'MetaId' 'Description_Column_document_page_image_scale' */"1 or 2.");

        // Tells how far page_number can go for this document.
        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentPageImageById,
            /* Name of 'MetaId' 'Column_Post_Name_page_count' */"page_count",
            /* Name of 'MetaId' 'Data_Type_Number' */"int32",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_page_image_page_count' */"The number of pages of the document.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentPageImageById,
            /* Name of 'MetaId' 'Column_Post_Name_content_type' */"content_type",
            /* Name of 'MetaId' 'Data_Type_String' */"string",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_page_image_content_type' */"image/jpeg.");

        AddFieldDefinition(
            owner,
            executionOptions,
            sqlExecutionStep,
            documentPageImageById,
            /* Name of 'MetaId' 'Column_Post_Name_contents' */"contents",
            /* Name of 'MetaId' 'Data_Type_Binary' */"binary",
            /* Name of 'MetaId' 'Nullable_True' */true,
            /* Name of 'MetaId' 'Description_Column_document_page_image_contents' */"The image.");
        /* End: Table Function DocumentPageImageById */
    }


    /// <summary>
    /// Tuning of the requests to the platform.
    /// </summary>
    protected override HttpWorkerConfig HttpWorkerConfig => workerConfig;

    private readonly HttpWorkerConfig workerConfig = new UnencryptedWorkerConfig();

    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupPublicDataDefaultId;
    public override string DiscoveryGroupName => "{res:fenladex_public_data}";
    public override int DiscoveryGroupSortingOrder => 8000;
    public override string DiscoveryGroupIconResourceName16 => "open_data_16.png";
    public override string DiscoveryGroupIconResourceName32 => "open_data_32.png";

    public override int DiscoveryDatabaseSortingOrder => 2403;
    protected override bool UseNewJsonPathSyntax => true;
    public override bool UseSystemTextJson => true;
    public override int PageSize => 1000;

    /// <summary>
    /// At most ten downloads at a time.
    /// </summary>
    private readonly SemaphoreSlim downloadLimiter = new SemaphoreSlim(
        10,
        10);

    private readonly object partitionLock = new object();

    /// <summary>
    /// Nothing is built here. The storage limiter only appears in OnAfterInitialize, so it is null
    /// until then.
    /// </summary>
    public OpenBesluitvormingProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Name is also the start of the storage limiter's name and text, so changing it changes those
    /// too.
    /// </summary>
    public override string Name => "OpenBesluitvorming";
    public override string DisplayName => "Open Besluitvorming";
    /// <summary>
    /// Matches the obv part of the fenladex_obv_ object names and of the itgenobv trace codes.
    /// </summary>
    public override string ShortName => "obv";
    public override string Abbreviation => "obv";
    public override string Description => "{res:fenladex_obv_provider_description}";
    public override string Documentation => "https://openbesluitvorming.nl/docs/api";
    public override string PlatformTechnicalDocumentationURL => "https://openbesluitvorming.nl/docs/api";
    public override string PlatformTechnicalSupportEmailAddress => null;
    public override string PlatformTechnicalSupportUrl => "https://github.com/ontola/openbesluitvorming/issues";
    public override string PlatformTechnicalSupportPhoneNumber => null;
    public override string PlatformTechnicalSupportDiscordCommunity => null;
    public override string PlatformFunctionalDocumentationURL => "https://openbesluitvorming.nl/llms.txt";
    public override string PlatformFunctionalSupportEmailAddress => null;
    public override string PlatformFunctionalSupportUrl => null;
    public override string PlatformFunctionalSupportPhoneNumber => null;
    public override string PlatformFunctionalSupportDiscordCommunity => null;
    public override string PlatformMarketplaceUrl => null;
    public override string DefaultUserLogonCode => null;
    public override string DefaultPassword => null;
    /// <summary>
    /// Logon code and password fields stay hidden, matching a login that never reads credentials.
    /// </summary>
    public override Editability UserLogonCodeMode => Editability.Hidden;
    public override Editability PasswordMode => Editability.Hidden;
    /// <summary>
    /// A constant, so the default connection keeps the same id on every run and every machine.
    /// </summary>
    public override Guid DefaultConnectionId => new Guid("6C1F0D52-8A1E-4C73-9A55-2B9E0F4D7A31");
    public override string UserLogOnCodeLabel => null;
    public override string PasswordLabel => null;
    public override string PasswordHint => null;
    public override string IconResourceName16 => "openbesluitvorming_16.png";
    public override string IconResourceName32 => "openbesluitvorming_32.png";
    public override string UserLogonCodeHint => null;
    public override string DocumentationURL => null;
    public override string DownloadImplementationURL => null;
    public override bool IsProductionUseAllowed => true;
    public override bool IsPublicDataSource => true;
    public override bool IsCommunityEdition => false;
    public override bool IsInfluencerMaximumNumberOfJoins => true;
    public override int? SupportedEdmVersion => null;

    /// <summary>
    /// Every object of this provider counts as licensed, whatever object or query is asked for.
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) =>
        true;

    /// <summary>
    /// 58 requests in a minute.
    /// </summary>
    public override int? DefaultSlotbasedRateLimitSlots =>
        58;

    /// <summary>
    /// 60 requests in a minute.
    /// </summary>
    public override int? DefaultSlotbasedRateLimitSlotsSpecification =>
        60;

    /// <summary>
    /// A minute.
    /// </summary>
    public override long DefaultSlotbasedRateLimitLengthMs =>
        60000L;

    /// <summary>
    /// A minute.
    /// </summary>
    public override long DefaultSlotbasedRateLimitLengthSpecificationMs =>
        60000L;

    /// <summary>
    /// When the response tells that fewer than three requests remain, waits a second for
    /// each one short.
    /// </summary>
    protected override double DelayAfterRequestWhenRequired(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		string url,
		string partitionCode,
		ObjectDefinition objectDefinition,
		ExecutionStatistics executionStatistics)
    {
		var remaining = HttpHelperExtended.GetHeaderLong(owner, executionOptions, executionStatistics?.Headers, "RateLimit-Remaining");
		// A response without the header gives no delay, and so does any count of three or more.
		// Only the counts 2, 1 and 0 slow the next request down.
		if (remaining == null || remaining >= 3L)
			return 0;

		// Waits one second for each request short of three. With 2 remaining it waits 1000 ms,
		// with 1 it waits 2000 ms, and with 0 it waits 3000 ms. A negative header value is clamped
		// to 0, so the wait never exceeds 3000 ms.
		var delayMs = (3L - Math.Max(0L, remaining.Value)) * 1000.0;

		DraritixTrace.WriteLine(
			owner,
			executionOptions,
			$"Open Besluitvorming has {remaining:N0} units left; waiting {delayMs:N0} ms for the bucket to refill.",
			"itgenobv020",
			LoggingLevel.Info,
			null,
			null,
			(long)delayMs);

		// The sleep happens here, on the calling thread, before the method returns. The value
		// returned is time already waited, not a wait still owed.
		ThreadUtility.Sleep(
			owner,
			executionOptions,
			sqlExecutionStep,
			delayMs,
			"itgenobv021",
			"rate limit open besluitvorming api",
			partitionCode,
			objectDefinition?.TableName);
		return delayMs;
	}

    /// <summary>
    /// Whether a request can be sent now without waiting; unless forced, only while less than
    /// half of the slots in the period have been used.
    /// </summary>
    internal bool IsRequestAllowed(GlobalState owner, ExecutionOptions executionOptions, bool force = false)
    {
        // Without a slot limiter, or with one that has zero or no slots, nothing holds requests
        // back and every request is allowed.
        if (!(SlotbasedRateLimit is { } rateLimit) || rateLimit.NumberOfSlotsInPeriod is not > 0)
            return true;

        // Both conditions must hold: no wait is pending now, and, unless forced, fewer than half
        // the slots of the period are used. The half uses integer division, so 58 slots allow up
        // to 28 used (58 / 2 = 29) and 59 slots allow the same 28. A limiter with a single slot
        // allows nothing unless forced, since 1 / 2 is 0. Forcing lifts only the half rule, never
        // the pending wait.
        return
            rateLimit.GetSleepNeededMs(owner, executionOptions) <= 0
            &&
            (force || rateLimit.GetSlotsUsedInPeriod(owner, executionOptions) < rateLimit.NumberOfSlotsInPeriod / 2);
    }

    protected override void OnAfterInitialize(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The base initialization runs first, and the storage limiter is added on top of whatever
        // it set up.
        base.OnAfterInitialize(owner, executionOptions);

        // The storage limiter exists only from here on. Before initialization the field is null,
        // and every use of it checks for that. Its text names 6000 per minute: 6000 slots over
        // 60000 ms average 100 requests a second, far above the API's 58 a minute. Its name
        // becomes "OpenBesluitvorming-Storage", so renaming the provider renames this limiter too.
        slotBasedRateLimit = new SlotbasedRateLimit(
            owner,
            executionOptions,
            SlotbasedRateLimitType.ProviderInstance,
            Name + "-Storage",
            60000,
            60000,
            6000L,
            6000L,
            string.Concat(
                Name,
                "-",
                "Storage: 6000 per minute, 10 at a time",
                "-",
                DataContainerId,
                "-",
                DataContainerAlias));
    }

    /// <summary>
    /// The rate limiters of the base class, plus the one for the stored files.
    /// </summary>
    public override IEnumerable<SlotbasedRateLimit> GetSlotBasedRateLimiters(GlobalState owner, ExecutionOptions executionOptions)
    {
		// Sized for the base limiters plus the storage one. The base may return more than one, and
		// the list simply grows.
		var rateLimiters = new List<SlotbasedRateLimit>(2);

		// The base limiters come first in the list, and the storage limiter comes last.
		rateLimiters.AddRange(base.GetSlotBasedRateLimiters(owner, executionOptions));

        // Null until OnAfterInitialize has run. Before that, only the base limiters are reported.
        if (slotBasedRateLimit != null)
            rateLimiters.Add(slotBasedRateLimit);

        return rateLimiters;
    }

    /// <summary>
    /// Whether a URL is on another host than the platform itself, such as the storage of the
    /// files.
    /// </summary>
    public bool IsStorageUrl(string url)
    {
        if (url == null || !Uri.TryCreate(url, UriKind.Absolute, out var uri))
            return false;

        // The platform host is read from the current API base URL on every call. A configured base
        // URL therefore moves the line between API and storage along with it.
        return !String.Equals(
            uri.Host,
            new Uri(BuildApiUrl("/")).Host,
            StringComparison.OrdinalIgnoreCase);
    }

    protected override double DelayBeforeRequestWhenRequired(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		string url,
		string partitionCode,
		ObjectDefinition objectDefinition
		)
    {
        // A URL on another host than the platform goes through the storage limiter only and
        // returns without calling the base. Downloads therefore never take slots from the 58 a
        // minute kept for the API.
        if (slotBasedRateLimit != null && IsStorageUrl(url))
        {
            // The wait comes first. A request is only recorded once it is allowed to go.
            var delayMs = slotBasedRateLimit.DelayWhenNecessary(owner, executionOptions, sqlExecutionStep, objectDefinition, partitionCode, true, url);

            // The slot is recorded after the wait, so it carries the moment the request goes out
            // rather than the moment it was asked for.
            slotBasedRateLimit.RegisterSlotUse(owner, executionOptions, DateTime.UtcNow);
            return delayMs;
        }

        // API calls take this path, and so do null and relative URLs, which IsStorageUrl never
        // treats as storage.
        return base.DelayBeforeRequestWhenRequired(owner, executionOptions, sqlExecutionStep, url, partitionCode, objectDefinition);
    }

    public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Configure URLs of Open Besluitvorming provider.",
            "itgenobv001",
			LoggingLevel.Info);

        // Only an empty base URL is replaced, so a configured one stays. This must run before the
        // base check so that the check sees a base URL.
        if (string.IsNullOrEmpty(ApiBaseUrl))
            SetApiBaseUrl(
                owner,
                executionOptions,
                "https://openbesluitvorming.nl");

        base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// The absolute URL of a path on the platform.
    /// </summary>
    internal string BuildApiUrl(string path) =>
        (ApiBaseUrl ?? "https://openbesluitvorming.nl").TrimEnd('/') + path;

    /// <summary>
    /// Every open succeeds without contacting the platform, and the credentials passed in are never
    /// read.
    /// </summary>
    protected override bool Login(
		GlobalState owner,
		ExecutionOptions executionOptions,
		SqlExecutionStep sqlExecutionStep,
		Credentials credentials)
    {
        /* Anonymous; there is no account. */
        return true;
    }

    /// <summary>
    /// Opening asks nothing of the platform. It fixes the language to Dutch and the data container
    /// id to the host name.
    /// </summary>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Retrieve post login info on Open Besluitvorming provider.",
            "itgenobv002",
            LoggingLevel.Info);

        /* No language is negotiated; the sources are Dutch. */

        SetUserLanguageCode(
            owner,
            executionOptions,
            "nl");

        // Reads back the language set just above, so it must follow SetUserLanguageCode. The two
        // nulls leave the user without name or id, as access is anonymous.
        SetUserInformation(owner, executionOptions, new UserInformation(owner, executionOptions, null, null, GetUserLanguageCode(owner, executionOptions)));

        // The container id is the same fixed host name for every connection, whatever base URL is
        // configured.
        SetDataContainerId(owner, executionOptions,
            () => "openbesluitvorming.nl");

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            "Open Besluitvorming data container ID is '" + DataContainerId + "'.",
            "itgenobv003",
            LoggingLevel.Info
            );
    }

    /// <summary>
    /// Identifies the product in the user agent.
    /// </summary>
    protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request)
    {
        // Replaces the user agent on each request. Nothing else is added, since there are no
        // credentials to send.
        request.UserAgent = HttpHelper.GetDraritixProductUserAgent(owner, executionOptions) + " (+https://www.draritix.com/)";
    }

    /// <summary>
    /// Gets cache for all data and meta data.
    /// </summary>
    internal CacheSettings GetHttpCacheSettings(GlobalState owner, ExecutionOptions executionOptions) =>
        HttpWorkerConfig.GetCacheSettingsFromExecutionOptions(
            owner,
            executionOptions,
            IsPublicDataSource);

    /// <summary>
    /// Disables cache for all data and meta data.
    /// </summary>
    internal CacheSettings GetDisabledCacheSettings(GlobalState owner, ExecutionOptions executionOptions) =>
        PredefinedCacheSettings.AllUserDisabledSettings
        .ClonePredefinedAndMerge(
            owner,
            executionOptions,
            CacheType.Temporary,
            IsPublicDataSource);

    /// <summary>
    /// Cache that treats all data and meta data as immutable.
    /// </summary>
    internal CacheSettings GetImmutableCacheSettings(GlobalState owner, ExecutionOptions executionOptions) =>
        PredefinedCacheSettings.AllUserInmutableSettings
                .ClonePredefinedAndMerge(
                    owner,
                    executionOptions,
                    CacheType.Permanent,
                    IsPublicDataSource);
}
