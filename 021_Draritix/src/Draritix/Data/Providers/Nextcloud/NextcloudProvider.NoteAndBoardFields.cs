/*
 * Declares the columns of two objects, notes and boards, on the ObjectDefinition passed in, with
 * one AddField call per column. Both methods forward the same four context arguments unchanged.
 * Each call pairs a snake_case column name and a type name with a source name in the payload's own
 * casing, followed by a description. Apart from those values, the calls differ only in the two
 * argument positions noted below.
 */
using Newtonsoft.Json.Linq;
using NJsonSchema;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;

namespace Draritix.Data.Providers.Nextcloud
{
    /// <summary>
    /// Provider operating on Nextcloud. Wraps the swagger-defined OpenApi.
    /// </summary>
    public partial class NextcloudProvider : SwaggerHttpProvider, IFileManagementWebAddressProvider
    {

        /// <summary>
        /// Adds ten note columns in a fixed sequence and returns nothing. Its only effect is
        /// whatever the AddField calls leave on currentObject.
        /// </summary>
        private void AddNoteFields(GlobalState gs, ExecutionOptions po, SqlExecutionStep ses, ObjectDefinition currentObject)
        {
            // The identifier is the only note column given false in the third argument; every
            // other note column is given true there.
            AddField(gs, po, ses, currentObject, "id", "int64", false, null, null, null, @"id", null, null, null, null, true, null, @"Identifier of the note.");
            AddField(gs, po, ses, currentObject, "title", "string", true, null, null, null, @"title", null, null, null, null, true, null, @"Title of the note.");
            AddField(gs, po, ses, currentObject, "content", "string", true, null, null, null, @"content", null, null, null, null, true, null, @"Content of the note, in Markdown.");
            AddField(gs, po, ses, currentObject, "category", "string", true, null, null, null, @"category", null, null, null, null, true, null, @"Category of the note; empty for an uncategorised note.");
            AddField(gs, po, ses, currentObject, "favorite", "boolean", true, null, null, null, @"favorite", null, null, null, null, true, null, @"Whether the note is marked as a favourite.");
            // As with every datetime column in this file, default(DataFormat) is passed where the
            // other types pass null in this position.
            AddField(gs, po, ses, currentObject, "modified", "datetime", true, null, null, null, @"modified", default(DataFormat), null, null, null, true, null, @"Moment last modified (UTC).");
            AddField(gs, po, ses, currentObject, "readonly", "boolean", true, null, null, null, @"readonly", null, null, null, null, true, null, @"Whether the connected account may not edit the note - true for a note shared with read-only access.");
            // Column name and source name differ here, since is_shared is read from isShared.
            // internal_path on the next line follows the same pattern.
            AddField(gs, po, ses, currentObject, "is_shared", "boolean", true, null, null, null, @"isShared", null, null, null, null, true, null, @"Whether the note is shared with another account.");
            AddField(gs, po, ses, currentObject, "internal_path", "string", true, null, null, null, @"internalPath", null, null, null, null, true, null, @"Path of the note's own Markdown file, relative to the account's files.");
            AddField(gs, po, ses, currentObject, "etag", "string", true, null, null, null, @"etag", null, null, null, null, true, null, @"Entity tag of the note's own content.");
        }

        /// <summary>
        /// Adds nine board columns with the same argument layout as the note columns.
        /// </summary>
        private void AddBoardFields(GlobalState gs, ExecutionOptions po, SqlExecutionStep ses, ObjectDefinition currentObject)
        {
            // As with notes, the identifier is the one board column given false in the third
            // argument.
            AddField(gs, po, ses, currentObject, "id", "int64", false, null, null, null, @"id", null, null, null, null, true, null, @"Identifier of the board.");
            AddField(gs, po, ses, currentObject, "title", "string", true, null, null, null, @"title", null, null, null, null, true, null, @"Title of the board.");
            AddField(gs, po, ses, currentObject, "color", "string", true, null, null, null, @"color", null, null, null, null, true, null, @"Colour of the board, as a hex triplet without a leading #.");
            AddField(gs, po, ses, currentObject, "archived", "boolean", true, null, null, null, @"archived", null, null, null, null, true, null, @"Whether the board is archived.");
            // owner_uid and owner_display_name take dotted source names, owner.uid and
            // owner.displayname, and are the only two columns in this file that do.
            AddField(gs, po, ses, currentObject, "owner_uid", "string", true, null, null, null, @"owner.uid", null, null, null, null, true, null, @"Login name of the board's own owner.");
            AddField(gs, po, ses, currentObject, "owner_display_name", "string", true, null, null, null, @"owner.displayname", null, null, null, null, true, null, @"Display name of the board's own owner.");
            // Typed int32 rather than boolean, so the platform's numeric sharing code is kept as a
            // number instead of being reduced to true or false.
            AddField(gs, po, ses, currentObject, "shared", "int32", true, null, null, null, @"shared", null, null, null, null, true, null, @"Whether the board is shared, and how - the platform's own numeric code.");
            AddField(gs, po, ses, currentObject, "last_modified", "datetime", true, null, null, null, @"lastModified", default(DataFormat), null, null, null, true, null, @"Moment last modified (UTC).");
            // Read from deletedAt, which, like lastModified above, is renamed to snake_case for
            // the column.
            AddField(gs, po, ses, currentObject, "deleted_at", "datetime", true, null, null, null, @"deletedAt", default(DataFormat), null, null, null, true, null, @"Moment deleted (UTC); empty while not deleted.");
        }
    }
}
