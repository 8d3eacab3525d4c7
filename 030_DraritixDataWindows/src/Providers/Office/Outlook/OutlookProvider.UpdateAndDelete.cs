/*
 * Updates and deletes Outlook contacts, appointments and mails through the Outlook object model
 * over COM. Delete resolves the object definition from the entity fields and chooses a helper by
 * table name. The helper gets the entry ids from the query, and Delete returns their count; any
 * other table goes to the base class. Each helper opens the application session and fetches the
 * default folder of its kind only to read its StoreID. It then loads each entry id with
 * GetItemFromID, changes or deletes the item, and releases the COM wrapper. One ignoreComException
 * flag decides what happens when a folder or item fails: either a warning is logged and processing
 * goes on, or the exception propagates with the parameters or the failing entry id attached to its
 * Data.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Draritix.Basics;

using Microsoft.Office.Interop.Outlook;

namespace Draritix.Data.Windows.Providers.Office.Outlook;

/// <summary>
/// Provider to Outlook elements via OLE automation.
/// </summary>
public partial class OutlookProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Updates the given contact entry ids in the default contacts folder with the values in
    /// parameters. Each item is saved only when SetProperties reports a change.
    /// </summary>
    private void UpdateContact(
        GlobalState                owner
      , ExecutionOptions           executionOptions
      , List<string>               entryIds
      , ParameterList              parameters
      , bool                       ignoreComException
      )
    {
        // A null parameter list is rejected before the session is opened. An empty entryIds list
        // passes and simply changes nothing.
        if (parameters == null)
        {
            // The check sits outside the outer try, so this exception carries no parameter text in
            // its Data.
            throw new DraritixSystemException(
                owner
              , executionOptions
              , "itgenour007"
              , "No new values for update on Outlook contacts."
              );
        }

        // The outer try also covers opening the session. Any exception that escapes the method is
        // tagged with the parameter text below. This includes a COMException that the filters pass
        // over because ignoreComException is false.
        try
        {
            // The same namespace serves both the folder lookup and every item lookup in the loop
            // below.
            NameSpace oNS =
                OfficeGlobals.Outlook.GetApplicationSession(
                    owner
                  , executionOptions
                  , Manager
                  , true);

            MAPIFolder folderContacts;

            try
            {
                // The folder itself is never changed. Only its StoreID is read later, to scope the
                // item lookups.
                folderContacts =
                    oNS.GetDefaultFolder(
                        OlDefaultFolders.olFolderContacts
                    );
            }
            catch (COMException ex)
                when (ignoreComException)
            {
                // The when filter runs before the catch is entered. With ignoreComException false,
                // the COMException skips this block and reaches the outer catch, which ends the
                // update.
                DraritixTrace.WriteLine(
                    owner
                  , executionOptions
                  , string.Format("Determination of the default contacts folder for the update failed with: {0}. Continue without a folder.", ex)
                  , "itgenour107"
                  , level: LoggingLevel.Warning
                  , tags: LoggingTags.ExceptionHandlingTags
                );

                // A null folder skips the whole loop, so no entry id is touched and the method
                // returns normally.
                folderContacts = null;
            }

            if (folderContacts != null)
            {
                // Entry ids are handled one at a time in list order, and a duplicate id is
                // processed once for each time it appears. When a failure is ignored, items saved
                // before it stay saved and later ids are still tried.
                foreach (var entryId in entryIds)
                {
                    // This try only catches COMException, and only when ignoring is enabled. Any
                    // other exception, or a COMException while ignoring is off, leaves the loop
                    // and reaches the outer catch.
                    try
                    {
                        ContactItem objectFromEntryId = null;

                        try
                        {
                            // The lookup is scoped to the store of the default folder, not to the
                            // folder itself. If the returned item is not a ContactItem, the cast
                            // fails with an InvalidCastException rather than a COMException. The
                            // inner filter does not catch that, so the update stops.
                            objectFromEntryId =
                                (ContactItem)oNS.GetItemFromID(entryId, folderContacts.StoreID);

                            // SetProperties receives the item, the contactProperties.Value
                            // property set and the new values. Its boolean result picks the next
                            // step: true writes the item back, false drops the in-memory changes.
                            // For example, parameters that leave every value as it was would take
                            // the discard branch.
                            if (
                                SetProperties(owner, executionOptions, objectFromEntryId, contactProperties.Value, parameters)
                            )
                            {
                                // Save persists every property SetProperties changed on this item.
                                // Items already saved earlier in the loop are not rolled back if a
                                // later one fails.
                                objectFromEntryId.Save();
                            }
                            else
                            {
                                ((_ContactItem)objectFromEntryId).Close(OlInspectorClose.olDiscard);
                            }
                        }
                        finally
                        {
                            // The variable is still null when GetItemFromID or the cast throws,
                            // since the assignment never happened. Otherwise the wrapper is
                            // released here whether SetProperties, Save or Close succeeded or
                            // threw.
                            if (objectFromEntryId != null)
                            {
                                Marshal.ReleaseComObject(objectFromEntryId);
                            }
                        }
                    }
                    catch (COMException ex)
                        when (ignoreComException)
                    {
                        // The full exception text is logged as a warning, and the loop goes on
                        // with the next entry id. The failing item is not retried.
                        DraritixTrace.WriteLine(
                            owner
                          , executionOptions
                          , string.Format("Updating the Outlook contact item failed with: {0}. Leave the contact unchanged.", ex)
                          , "itgenour108"
                          , level: LoggingLevel.Warning
                          , tags: LoggingTags.ExceptionHandlingTags
                        );
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            // The parameter list's text is attached to the exception's Data under a fixed key, so
            // the values being written can be seen wherever the exception is caught.
            ex.Data.AddOrKeepUntyped(
                owner
              , executionOptions
              , "draritix-outlook-update-contact-parameters"
              , parameters?.ToString()
              );

            // A bare throw rethrows the same exception object, so its original stack trace and the
            // Data entry just added are kept.
            throw;
        }
    }

    /// <summary>
    /// Updates the given appointment entry ids, which are looked up in the store of the default
    /// calendar folder. It follows the same rules as UpdateContact.
    /// </summary>
    private void UpdateAppointment(
        GlobalState                owner
      , ExecutionOptions           executionOptions
      , List<string>               entryIds
      , ParameterList              parameters
      , bool                       ignoreComException
      )
    {
        // As in UpdateContact, a null parameter list fails here, before any session is opened.
        if (parameters == null)
        {
            throw new DraritixSystemException(
                owner
              , executionOptions
              , "itgenour008"
              , "No new values for update on Outlook appointments."
              );
        }

        try
        {
            // The session is opened inside the try, so a failure here also gets the parameter text
            // attached.
            NameSpace oNS =
                OfficeGlobals.Outlook.GetApplicationSession(
                    owner
                  , executionOptions
                  , Manager
                  , true);

            // Despite its name, folderContacts holds the default calendar folder in this method.
            // Only its StoreID is used.
            MAPIFolder folderContacts;

            try
            {
                // With ignoring enabled, a failure here leaves the folder null, and the method
                // returns without touching any appointment.
                folderContacts =
                    oNS.GetDefaultFolder(
                        OlDefaultFolders.olFolderCalendar
                    );
            }
            catch (COMException ex)
                when (ignoreComException)
            {
                DraritixTrace.WriteLine(
                    owner
                  , executionOptions
                  , string.Format("Determination of the default calendar folder for the update failed with: {0}. Continue without a folder.", ex)
                  , "itgenour109"
                  , level: LoggingLevel.Warning
                  , tags: LoggingTags.ExceptionHandlingTags
                );

                folderContacts = null;
            }

            if (folderContacts != null)
            {
                foreach (var entryId in entryIds)
                {
                    try
                    {
                        AppointmentItem objectFromEntryId = null;

                        try
                        {
                            // The cast to AppointmentItem fails for an entry id of another item
                            // type. That failure is not a COMException, so it goes past the filter
                            // to the outer catch.
                            objectFromEntryId =
                                (AppointmentItem)oNS.GetItemFromID(entryId, folderContacts.StoreID);

                            // The appointmentProperties.Value set controls which parameters
                            // SetProperties applies. The save-or-discard choice works exactly as
                            // it does for contacts.
                            if (
                                SetProperties(owner, executionOptions, objectFromEntryId, appointmentProperties.Value, parameters)
                            )
                            {
                                objectFromEntryId.Save();
                            }
                            else
                            {
                                ((_AppointmentItem)objectFromEntryId).Close(OlInspectorClose.olDiscard);
                            }
                        }
                        finally
                        {
                            if (objectFromEntryId != null)
                            {
                                Marshal.ReleaseComObject(objectFromEntryId);
                            }
                        }
                    }
                    catch (COMException ex)
                        when (ignoreComException)
                    {
                        // Only this entry id is skipped. The remaining appointments in entryIds
                        // are still updated.
                        DraritixTrace.WriteLine(
                            owner
                          , executionOptions
                          , string.Format("Updating the Outlook appointment item failed with: {0}. Leave the appointment unchanged.", ex)
                          , "itgenour110"
                          , level: LoggingLevel.Warning
                          , tags: LoggingTags.ExceptionHandlingTags
                        );
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            // The key differs from the contact and mail helpers, so the Data entry shows which
            // helper failed.
            ex.Data.AddOrKeepUntyped(
                owner
              , executionOptions
              , "draritix-outlook-update-appointment-parameters"
              , parameters?.ToString()
              );

            throw;
        }
    }

    /// <summary>
    /// Updates the given mail entry ids as MailItem objects, looked up in the store of the default
    /// inbox.
    /// </summary>
    private void UpdateMail(
        GlobalState                owner
      , ExecutionOptions           executionOptions
      , List<string>               entryIds
      , ParameterList              parameters
      , bool                       ignoreComException
      )
    {
        if (parameters == null)
        {
            throw new DraritixSystemException(
                owner
              , executionOptions
              , "itgenour009"
              , "No new values for update on Outlook mails."
              );
        }

        try
        {
            // Here folderContacts holds the default inbox folder. Only its StoreID scopes the
            // lookups below.
            MAPIFolder folderContacts;

            // Unlike the other two update helpers, the folder variable is declared before the
            // session is opened. The failure handling is the same.
            NameSpace oNS =
                OfficeGlobals.Outlook.GetApplicationSession(
                    owner
                  , executionOptions
                  , Manager
                  , true);

            try
            {
                // A folder failure that is ignored logs a warning and leaves folderContacts null,
                // so no mail is updated.
                folderContacts =
                    oNS.GetDefaultFolder(
                        OlDefaultFolders.olFolderInbox
                    );
            }
            catch (COMException ex)
                when (ignoreComException)
            {
                DraritixTrace.WriteLine(
                    owner
                  , executionOptions
                  , string.Format("Determination of the default inbox folder for the update failed with: {0}. Continue without a folder.", ex)
                  , "itgenour111"
                  , level: LoggingLevel.Warning
                  , tags: LoggingTags.ExceptionHandlingTags
                );

                folderContacts = null;
            }

            if (folderContacts != null)
            {
                foreach (var entryId in entryIds)
                {
                    try
                    {
                        MailItem objectFromEntryId = null;

                        try
                        {
                            // Every entry id is cast to MailItem. Items in the same store that are
                            // not mail items make this cast throw, which ends the update through
                            // the outer catch.
                            objectFromEntryId =
                                (MailItem)oNS.GetItemFromID(entryId, folderContacts.StoreID);

                            // The mailProperties.Value set determines which parameters are written
                            // to the mail.
                            if (
                                SetProperties(owner, executionOptions, objectFromEntryId, mailProperties.Value, parameters)
                            )
                            {
                                objectFromEntryId.Save();
                            }
                            else
                            {
                                // MailItem is closed through its interface, like the
                                // contact and appointment updates.
                                ((_MailItem)objectFromEntryId).Close(OlInspectorClose.olDiscard);
                            }
                        }
                        finally
                        {
                            if (objectFromEntryId != null)
                            {
                                Marshal.ReleaseComObject(objectFromEntryId);
                            }
                        }
                    }
                    catch (COMException ex)
                        when (ignoreComException)
                    {
                        // The logged warning contains the full exception text. The mail stays as
                        // it was in the store, and the loop continues.
                        DraritixTrace.WriteLine(
                            owner
                          , executionOptions
                          , string.Format("Updating the Outlook mail item failed with: {0}. Leave the mail unchanged.", ex)
                          , "itgenour112"
                          , level: LoggingLevel.Warning
                          , tags: LoggingTags.ExceptionHandlingTags
                        );
                    }
                }
            }
        }
        catch (System.Exception ex)
        {
            // The parameter text is attached under the mail-specific key before the exception is
            // rethrown unchanged.
            ex.Data.AddOrKeepUntyped(
                owner
              , executionOptions
              , "draritix-outlook-update-mail-parameters"
              , parameters?.ToString()
              );

            throw;
        }
    }

    /// <inheritdoc />
    public override (ActionResultStatus, long) Delete(
        GlobalState                owner
      , ExecutionOptions           executionOptions
      , SqlExecutionStep           sqlExecutionStep
      , EntityFieldCollection      entityFields
      , QueryObject                queryObject
      )
    {
        // The field list is needed to resolve the object definition, so a null list is rejected
        // before any lookup.
        if (entityFields == null)
        {
            // This check runs before the metadata lookup, because the fully qualified name of the
            // fields is needed to find the object definition.
            throw new DraritixSystemException(
                owner
              , executionOptions
              , "itgenour010"
              , "The list of fields to retrieve is missing."
              );
        }

        // The definition is found by the entity fields' fully qualified name. Failures in this
        // lookup propagate from Delete before any item is touched, whatever the table.
        ObjectDefinition objectDefinition =
            GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, entityFields.GetFullQualifiedName(owner, executionOptions));

        // This flag is passed unchanged to every helper. When it is false, the COMException
        // filters below never match and the first failing folder or item aborts the whole
        // statement.
        bool ignoreComException =
            d_;

        // A null object definition also falls through to the base implementation, so only the
        // three known table names are handled here.
        switch (objectDefinition?.TableName)
        {
            case ContactsTableName:
                // The fully qualified name of the resolved definition is passed along so that the
                // entry ids are taken from that table's query.
                List<string> deleteContactEntryIds =
                    GetEntryIdsFromQueryObject(owner, executionOptions, sqlExecutionStep, queryObject, objectDefinition, entityFields, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                // Example: the query yields three ids and deleting the second throws a
                // COMException while ignoring is enabled. Two items are removed, yet Delete
                // returns (Successful, 3). The full list count is also returned if the contacts
                // folder itself could not be fetched.
                DeleteContact(owner, executionOptions, deleteContactEntryIds, ignoreComException);

                // The count is the number of entry ids selected by the query. Items skipped under
                // ignoreComException still count, because the delete helpers report nothing back.
                return (ActionResultStatus.Successful, deleteContactEntryIds.Count);

            case AppointmentsTableName:
                // The entry ids come from the query in the same way as for contacts, resolved
                // against the appointment table's definition.
                List<string> deleteAppointmentEntryIds =
                    GetEntryIdsFromQueryObject(owner, executionOptions, sqlExecutionStep, queryObject, objectDefinition, entityFields, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                // A COMException that is not ignored escapes from here, and no result tuple is
                // returned.
                DeleteAppointment(owner, executionOptions, deleteAppointmentEntryIds, ignoreComException);

                return (ActionResultStatus.Successful, deleteAppointmentEntryIds.Count);

            case MailsTableName:
                // The selected ids are deleted as MailItem objects looked up in the inbox store.
                List<string> deleteMailEntryIds =
                    GetEntryIdsFromQueryObject(owner, executionOptions, sqlExecutionStep, queryObject, objectDefinition, entityFields, objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep));

                DeleteMail(owner, executionOptions, deleteMailEntryIds, ignoreComException);

                return (ActionResultStatus.Successful, deleteMailEntryIds.Count);

            default:
                // Tables other than the three names, including the case of a null definition, go
                // to the base class with the original arguments. By then the entity field check
                // and the metadata lookup have already run.
                return base.Delete(owner, executionOptions, sqlExecutionStep, entityFields, queryObject);
        }
    }
    
    /// <summary>
    /// Deletes the given contact entry ids from the store of the default contacts folder. Opening
    /// the session happens outside any catch, so a failure there propagates without an entry id
    /// attached.
    /// </summary>
    private void DeleteContact(
        GlobalState                owner
      , ExecutionOptions           executionOptions
      , List<string>               entryIds
      , bool                       ignoreComException
      )
    {
        // The session is opened outside any try, so an exception here reaches Delete without an
        // entry id or parameter text in its Data.
        NameSpace oNS =
            OfficeGlobals.Outlook.GetApplicationSession(
                owner
              , executionOptions
              , Manager
              , true);

        MAPIFolder folderContacts;

        try
        {
            // The default contacts folder serves only to supply the StoreID for GetItemFromID
            // below.
            folderContacts =
                oNS.GetDefaultFolder(
                    OlDefaultFolders.olFolderContacts
                );
        }
        catch (COMException ex)
            when (ignoreComException)
        {
            DraritixTrace.WriteLine(
                owner
              , executionOptions
              , string.Format("Determination of the default contacts folder for the delete failed with: {0}. Continue without a folder.", ex)
              , "itgenour113"
              , level: LoggingLevel.Warning
              , tags: LoggingTags.ExceptionHandlingTags
            );

            folderContacts = null;
        }

        // Without the folder there is no StoreID for the lookup. The method returns quietly,
        // having deleted nothing.
        if (folderContacts == null)
        {
            return;
        }

        // Deletions are immediate and happen in list order. If an exception is rethrown midway,
        // the items deleted before it stay deleted.
        foreach (var entryId in entryIds)
        {
            // The filtered COMException catch is checked first. A COMException while ignoring is
            // off, or any other exception such as a failed cast, falls through to the
            // System.Exception catch. That catch tags the entry id and ends the loop.
            try
            {
                ContactItem objectFromEntryId = null;

                try
                {
                    // The cast to ContactItem fails for an id that names another item type. It
                    // lands in the general catch with the entry id attached.
                    objectFromEntryId =
                        (ContactItem)oNS.GetItemFromID(entryId, folderContacts.StoreID);

                    // Delete removes the item from the store. The wrapper is still released in the
                    // finally block afterwards.
                    objectFromEntryId.Delete();
                }
                finally
                {
                    // A failed lookup or cast leaves the variable null, so nothing is released in
                    // that case.
                    if (objectFromEntryId != null)
                    {
                        Marshal.ReleaseComObject(objectFromEntryId);
                    }
                }
            }
            catch (COMException ex)
                when (ignoreComException)
            {
                // Ignoring a COMException skips only this id, and the loop goes on with the next
                // one.
                DraritixTrace.WriteLine(
                    owner
                  , executionOptions
                  , string.Format("Deleting the Outlook contact item failed with: {0}. Leave the contact in place.", ex)
                  , "itgenour114"
                  , level: LoggingLevel.Warning
                  , tags: LoggingTags.ExceptionHandlingTags
                );
            }
            catch (System.Exception ex)
            {
                // The failing entry id is attached to the exception's Data under the contact
                // delete key, so the caller can see which item stopped the loop.
                ex.Data.AddOrKeepUntyped(
                    owner
                  , executionOptions
                  , "draritix-outlook-delete-contact-entry-id"
                  , entryId
                  );

                // The bare throw keeps the original stack trace together with the Data entry just
                // added.
                throw;
            }
        }
    }

    /// <summary>
    /// Deletes the given appointment entry ids from the store of the default calendar folder, under
    /// the same rules as DeleteContact.
    /// </summary>
    private void DeleteAppointment(
        GlobalState                owner
      , ExecutionOptions           executionOptions
      , List<string>               entryIds
      , bool                       ignoreComException
      )
    {
        // As in DeleteContact, a failure to open the session propagates with no entry id attached.
        NameSpace oNS =
            OfficeGlobals.Outlook.GetApplicationSession(
                owner
              , executionOptions
              , Manager
              , true);

        MAPIFolder folderContacts;

        try
        {
            // Here the default calendar folder is fetched, and its StoreID scopes the appointment
            // lookups.
            folderContacts =
                oNS.GetDefaultFolder(
                    OlDefaultFolders.olFolderCalendar
                );
        }
        catch (COMException ex)
            when (ignoreComException)
        {
            DraritixTrace.WriteLine(
                owner
              , executionOptions
              , string.Format("Determination of the default calendar folder for the delete failed with: {0}. Continue without a folder.", ex)
              , "itgenour115"
              , level: LoggingLevel.Warning
              , tags: LoggingTags.ExceptionHandlingTags
            );

            folderContacts = null;
        }

        if (folderContacts == null)
        {
            return;
        }

        // Each id is cast to AppointmentItem. A failed cast is not a COMException, so it ends the
        // loop through the general catch with the entry id attached.
        foreach (var entryId in entryIds)
        {
            try
            {
                AppointmentItem objectFromEntryId = null;

                try
                {
                    objectFromEntryId =
                        (AppointmentItem)oNS.GetItemFromID(entryId, folderContacts.StoreID);

                    // The item is removed from the store. Its wrapper is still released in the
                    // finally block.
                    objectFromEntryId.Delete();
                }
                finally
                {
                    if (objectFromEntryId != null)
                    {
                        Marshal.ReleaseComObject(objectFromEntryId);
                    }
                }
            }
            catch (COMException ex)
                when (ignoreComException)
            {
                DraritixTrace.WriteLine(
                    owner
                  , executionOptions
                  , string.Format("Deleting the Outlook appointment item failed with: {0}. Leave the appointment in place.", ex)
                  , "itgenour116"
                  , level: LoggingLevel.Warning
                  , tags: LoggingTags.ExceptionHandlingTags
                );
            }
            catch (System.Exception ex)
            {
                // The key is specific to appointment deletes, so it shows which helper and which
                // entry id failed.
                ex.Data.AddOrKeepUntyped(
                    owner
                  , executionOptions
                  , "draritix-outlook-delete-appointment-entry-id"
                  , entryId
                  );

                throw;
            }
        }
    }

    /// <summary>
    /// Deletes the given mail entry ids as MailItem objects from the store of the default inbox,
    /// under the same rules as DeleteContact.
    /// </summary>
    private void DeleteMail(
        GlobalState                owner
      , ExecutionOptions           executionOptions
      , List<string>               entryIds
      , bool                       ignoreComException
      )
    {
        // The session is opened before the inbox folder is fetched, outside any catch.
        NameSpace oNS =
            OfficeGlobals.Outlook.GetApplicationSession(
                owner
              , executionOptions
              , Manager
              , true);

        MAPIFolder folderContacts;

        try
        {
            // The default inbox supplies the StoreID, and the mail lookups are scoped to that
            // store.
            folderContacts =
                oNS.GetDefaultFolder(
                    OlDefaultFolders.olFolderInbox
                );
        }
        catch (COMException ex)
            when (ignoreComException)
        {
            DraritixTrace.WriteLine(
                owner
              , executionOptions
              , string.Format("Determination of the default inbox folder for the delete failed with: {0}. Continue without a folder.", ex)
              , "itgenour117"
              , level: LoggingLevel.Warning
              , tags: LoggingTags.ExceptionHandlingTags
            );

            folderContacts = null;
        }

        if (folderContacts == null)
        {
            return;
        }

        foreach (var entryId in entryIds)
        {
            try
            {
                MailItem objectFromEntryId = null;

                try
                {
                    objectFromEntryId =
                        (MailItem)oNS.GetItemFromID(entryId, folderContacts.StoreID);

                    // The mail is removed immediately. Items deleted earlier in the loop stay
                    // deleted even if a later id fails.
                    objectFromEntryId.Delete();
                }
                finally
                {
                    if (objectFromEntryId != null)
                    {
                        Marshal.ReleaseComObject(objectFromEntryId);
                    }
                }
            }
            catch (COMException ex)
                when (ignoreComException)
            {
                // Only a COMException with ignoring enabled reaches this block. It logs a warning
                // and moves on to the next id.
                DraritixTrace.WriteLine(
                    owner
                  , executionOptions
                  , string.Format("Deleting the Outlook mail item failed with: {0}. Leave the mail in place.", ex)
                  , "itgenour118"
                  , level: LoggingLevel.Warning
                  , tags: LoggingTags.ExceptionHandlingTags
                );
            }
            catch (System.Exception ex)
            {
                // Any other failure, or a COMException while ignoring is off, has this entry id
                // attached before it is rethrown.
                ex.Data.AddOrKeepUntyped(
                    owner
                  , executionOptions
                  , "draritix-outlook-delete-mail-entry-id"
                  , entryId
                  );

                throw;
            }
        }
    }
}
