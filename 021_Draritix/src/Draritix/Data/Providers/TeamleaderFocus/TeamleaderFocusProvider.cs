/*
 * Builds the catalog of predefined SQL views for the Teamleader provider and caches it for later
 * calls. GetViews takes the view set from the base provider, appends many named views, sets
 * foreign keys on the collection, and only then stores it in the predefinedQueryDefinitions field.
 * A double-checked lock on SYNC_LOCK makes concurrent first calls build the set once, while later
 * calls read the cached field without locking. Most views follow one pattern: a Teamleader.V2 list
 * table is joined to a per-row table function that takes the list row's id, so each list row fans
 * out into its detail rows.
 */
using System.Linq;
using System.Net.Http;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using NJsonSchema;
using NSwag;

namespace Draritix.Data.Providers.TeamleaderFocus
{
  public partial class TeamleaderFocusProvider : JsonProviderFromHttpWithOAuthBase, ISupportsOAuth, IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider
  {
    /// <summary>
    /// Returns the cached view collection and builds it on the first call. The owner,
    /// executionOptions and sqlExecutionStep arguments are passed to base.GetViews, to every Add
    /// and to SetForeignKeys, but they only affect the call that builds the set. Calls made after
    /// the field is set ignore them.
    /// </summary>
    public override PredefinedQueryDefinitions GetViews(GlobalState       owner,
                                                        ExecutionOptions  executionOptions,
                                                        SqlExecutionStep  sqlExecutionStep)
    {
      // This is the fast path. Once the field is set, callers return it without taking the lock.
      if (predefinedQueryDefinitions == null)
      {
        // The lock serialises the build, so two threads that both saw null cannot register the
        // views twice.
        lock (SYNC_LOCK)
        {
          // The field is checked again inside the lock. A thread that waited while another thread
          // built the set finds it non-null here and goes straight to the return, so the Adds
          // below run only while the field is still unset.
          if (predefinedQueryDefinitions == null)
          {
            // The base provider's views come first. Every Add below appends to this same
            // collection, so the cached result holds the base views plus this provider's views.
            PredefinedQueryDefinitions queryDefinitions = base.GetViews(owner, executionOptions, sqlExecutionStep);

            // Each Add registers one named view in MainCatalog under KatDefault, with its SQL text
            // and a {res:...} key as the last argument. Joining ContactAddressesByContactId(p.id)
            // evaluates the function per contact, and as an inner join it drops contacts that have
            // no address rows. The prefix renames the parent's columns so they don't clash with
            // the detail columns: the contact's id becomes user_id next to the address's own
            // columns.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ContactAddresses", false, @"
select d.*
,      p.* prefix with 'user_'
from   Teamleader.V2.Contacts p
join   Teamleader.V2.ContactAddressesByContactId(p.id) d
", "{res:fenladex_teamleader_contact_addresses}");

            // This mirrors ContactAddresses, driven by Companies rows. The company columns also
            // carry the 'user_' prefix, so a company's name column comes out as user_name.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "CompanyAddresses", false, @"
select d.*
,      p.* prefix with 'user_'
from   Teamleader.V2.Companies p
join   Teamleader.V2.CompanyAddressesByCompanyId(p.id) d
", "{res:fenladex_teamleader_company_addresses}");

            // The where clause keeps only users whose Status is 'active'. Schedule rows for any
            // other status are left out of this view.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "UserWeekSchedulesAll", false, @"
select d.*
,      p.* prefix with 'user_'
from   Teamleader.V2.Users p
join   Teamleader.V2.UserWeekScheduleByUserId(p.id) d
where  p.Status = 'active'
", "{res:fenladex_teamleader_user_week_schedules}");

            // NotesById takes a subject-type string and an id. Here 'contact' with p.id picks that
            // contact's notes, and the contact columns follow with the 'contact_' prefix.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ContactNotesAll", false, @"
select d.*
,      p.* prefix with 'contact_'
from   Teamleader.V2.Contacts p
join   Teamleader.V2.NotesById('contact', p.id) d
", "{res:fenladex_teamleader_contact_notes}");

            // FilesByTypeAndId uses the same type-and-id pairing as the notes view, with the same
            // 'contact_' prefix on the parent columns.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ContactFilesAll", false, @"
select d.*
,      p.* prefix with 'contact_'
from   Teamleader.V2.Contacts p
join   Teamleader.V2.FilesByTypeAndId('contact', p.id) d
", "{res:fenladex_teamleader_contact_files}");

            // The email-tracking views select only d.*, so no parent columns are added. A row
            // links back to its contact only through whatever columns the tracking function itself
            // returns.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ContactEmailTrackingsAll", false, @"
select d.*
from   Teamleader.V2.Contacts p
join   Teamleader.V2.EmailTrackingsByTypeAndId('contact', p.id) d
", "{res:fenladex_teamleader_contact_email_trackings}");

            // This uses the same 'contact' type string and id as the tracking view above, so both
            // views walk the same set of contacts.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ContactEmailTrackingAttachmentsAll", false, @"
select d.*
from   Teamleader.V2.Contacts p
join   Teamleader.V2.EmailTrackingAttachmentsByTypeAndId('contact', p.id) d
", "{res:fenladex_teamleader_contact_email_tracking_attachments}");

            // This is the company counterpart. The type string 'company' must pair with ids taken
            // from Companies.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "CompanyEmailTrackingsAll", false, @"
select d.*
from   Teamleader.V2.Companies p
join   Teamleader.V2.EmailTrackingsByTypeAndId('company', p.id) d
", "{res:fenladex_teamleader_company_email_trackings}");

            // Attachments for company email trackings use the same 'company' and id pairing as the
            // view above.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "CompanyEmailTrackingAttachmentsAll", false, @"
select d.*
from   Teamleader.V2.Companies p
join   Teamleader.V2.EmailTrackingAttachmentsByTypeAndId('company', p.id) d
", "{res:fenladex_teamleader_company_email_tracking_attachments}");

            // This walks Deals with the type string 'deal'. Deals without trackings produce no
            // rows because the join is inner.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "DealEmailTrackingsAll", false, @"
select d.*
from   Teamleader.V2.Deals p
join   Teamleader.V2.EmailTrackingsByTypeAndId('deal', p.id) d
", "{res:fenladex_teamleader_deal_email_trackings}");

            // These are deal attachments, keyed exactly like the deal trackings view.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "DealEmailTrackingAttachmentsAll", false, @"
select d.*
from   Teamleader.V2.Deals p
join   Teamleader.V2.EmailTrackingAttachmentsByTypeAndId('deal', p.id) d
", "{res:fenladex_teamleader_deal_email_tracking_attachments}");

            // This walks Invoices with the type string 'invoice'.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "InvoiceEmailTrackingsAll", false, @"
select d.*
from   Teamleader.V2.Invoices p
join   Teamleader.V2.EmailTrackingsByTypeAndId('invoice', p.id) d
", "{res:fenladex_teamleader_invoice_email_trackings}");

            // These are invoice attachments, keyed like the invoice trackings view.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "InvoiceEmailTrackingAttachmentsAll", false, @"
select d.*
from   Teamleader.V2.Invoices p
join   Teamleader.V2.EmailTrackingAttachmentsByTypeAndId('invoice', p.id) d
", "{res:fenladex_teamleader_invoice_email_tracking_attachments}");

            // This walks Subscriptions with the type string 'subscription'.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "SubscriptionEmailTrackingsAll", false, @"
select d.*
from   Teamleader.V2.Subscriptions p
join   Teamleader.V2.EmailTrackingsByTypeAndId('subscription', p.id) d
", "{res:fenladex_teamleader_subscription_email_trackings}");

            // These are subscription attachments, keyed like the subscription trackings view.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "SubscriptionEmailTrackingAttachmentsAll", false, @"
select d.*
from   Teamleader.V2.Subscriptions p
join   Teamleader.V2.EmailTrackingAttachmentsByTypeAndId('subscription', p.id) d
", "{res:fenladex_teamleader_subscription_email_tracking_attachments}");

            // This walks Products with the type string 'product'.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProductEmailTrackingsAll", false, @"
select d.*
from   Teamleader.V2.Products p
join   Teamleader.V2.EmailTrackingsByTypeAndId('product', p.id) d
", "{res:fenladex_teamleader_product_email_trackings}");

            // These are product attachments, keyed like the product trackings view.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProductEmailTrackingAttachmentsAll", false, @"
select d.*
from   Teamleader.V2.Products p
join   Teamleader.V2.EmailTrackingAttachmentsByTypeAndId('product', p.id) d
", "{res:fenladex_teamleader_product_email_tracking_attachments}");

            // This walks Quotations with the type string 'quotation'.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "QuotationEmailTrackingsAll", false, @"
select d.*
from   Teamleader.V2.Quotations p
join   Teamleader.V2.EmailTrackingsByTypeAndId('quotation', p.id) d
", "{res:fenladex_teamleader_quotation_email_trackings}");

            // These are quotation attachments, keyed like the quotation trackings view.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "QuotationEmailTrackingAttachmentsAll", false, @"
select d.*
from   Teamleader.V2.Quotations p
join   Teamleader.V2.EmailTrackingAttachmentsByTypeAndId('quotation', p.id) d
", "{res:fenladex_teamleader_quotation_email_tracking_attachments}");

            // For ProjectsV2 rows the type string is 'nextgenProject', not 'project'. Any new
            // project-based view over ProjectsV2 below uses the same string.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProjectV2EmailTrackingsAll", false, @"
select d.*
from   Teamleader.V2.ProjectsV2 p
join   Teamleader.V2.EmailTrackingsByTypeAndId('nextgenProject', p.id) d
", "{res:fenladex_teamleader_project_email_trackings}");

            // These are ProjectsV2 attachments, with the same 'nextgenProject' type string as the
            // trackings view above.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProjectV2EmailTrackingAttachmentsAll", false, @"
select d.*
from   Teamleader.V2.ProjectsV2 p
join   Teamleader.V2.EmailTrackingAttachmentsByTypeAndId('nextgenProject', p.id) d
", "{res:fenladex_teamleader_project_email_tracking_attachments}");

            // The type string is camel-cased as 'creditNote', while the table name is CreditNotes.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "CreditNoteEmailTrackingsAll", false, @"
select d.*
from   Teamleader.V2.CreditNotes p
join   Teamleader.V2.EmailTrackingsByTypeAndId('creditNote', p.id) d
", "{res:fenladex_teamleader_credit_note_email_trackings}");

            // These are credit note attachments, keyed with 'creditNote' like the trackings view.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "CreditNoteEmailTrackingAttachmentsAll", false, @"
select d.*
from   Teamleader.V2.CreditNotes p
join   Teamleader.V2.EmailTrackingAttachmentsByTypeAndId('creditNote', p.id) d
", "{res:fenladex_teamleader_credit_note_email_tracking_attachments}");

            // Company notes carry the company columns under the 'company_' prefix, so the
            // company's id appears as company_id beside the note's own id.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "CompanyNotesAll", false, @"
select d.*
,      p.* prefix with 'company_'
from   Teamleader.V2.Companies p
join   Teamleader.V2.NotesById('company', p.id) d
", "{res:fenladex_teamleader_company_notes}");

            // Company files use the same 'company_' prefix as the company notes view, so both
            // views expose parent columns under identical names.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "CompanyFilesAll", false, @"
select d.*
,      p.* prefix with 'company_'
from   Teamleader.V2.Companies p
join   Teamleader.V2.FilesByTypeAndId('company', p.id) d
", "{res:fenladex_teamleader_company_files}");

            // Deal notes carry the deal columns under the 'deal_' prefix.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "DealNotesAll", false, @"
select d.*
,      p.* prefix with 'deal_'
from   Teamleader.V2.Deals p
join   Teamleader.V2.NotesById('deal', p.id) d
", "{res:fenladex_teamleader_deal_notes}");

            // Deal files use the same 'deal_' prefix as deal notes.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "DealFilesAll", false, @"
select d.*
,      p.* prefix with 'deal_'
from   Teamleader.V2.Deals p
join   Teamleader.V2.FilesByTypeAndId('deal', p.id) d
", "{res:fenladex_teamleader_deal_files}");

            // Invoice notes carry the invoice columns under the 'invoice_' prefix.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "InvoiceNotesAll", false, @"
select d.*
,      p.* prefix with 'invoice_'
from   Teamleader.V2.Invoices p
join   Teamleader.V2.NotesById('invoice', p.id) d
", "{res:fenladex_teamleader_invoice_notes}");

            // Invoice files use the same 'invoice_' prefix as invoice notes.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "InvoiceFilesAll", false, @"
select d.*
,      p.* prefix with 'invoice_'
from   Teamleader.V2.Invoices p
join   Teamleader.V2.FilesByTypeAndId('invoice', p.id) d
", "{res:fenladex_teamleader_invoice_files}");

            // The column prefix is lower-case 'creditnote_' while the type string stays
            // 'creditNote'. The two strings serve different purposes and need not match.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "CreditNoteNotesAll", false, @"
select d.*
,      p.* prefix with 'creditnote_'
from   Teamleader.V2.CreditNotes p
join   Teamleader.V2.NotesById('creditNote', p.id) d
", "{res:fenladex_teamleader_creditnote_notes}");

            // Credit note files use the same 'creditnote_' prefix and 'creditNote' type string as
            // the notes view.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "CreditNoteFilesAll", false, @"
select d.*
,      p.* prefix with 'creditnote_'
from   Teamleader.V2.CreditNotes p
join   Teamleader.V2.FilesByTypeAndId('creditNote', p.id) d
", "{res:fenladex_teamleader_creditnote_file}");

            // Subscription notes carry the subscription columns under the 'subscription_' prefix.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "SubscriptionNotesAll", false, @"
select d.*
,      p.* prefix with 'subscription_'
from   Teamleader.V2.Subscriptions p
join   Teamleader.V2.NotesById('subscription', p.id) d
", "{res:fenladex_teamleader_subscription_notes}");

            // Product notes carry the product columns under the 'product_' prefix.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProductNotesAll", false, @"
select d.*
,      p.* prefix with 'product_'
from   Teamleader.V2.Products p
join   Teamleader.V2.NotesById('product', p.id) d
", "{res:fenladex_teamleader_product_notes}");

            // Quotation notes carry the quotation columns under the 'quotation_' prefix.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "QuotationNotesAll", false, @"
select d.*
,      p.* prefix with 'quotation_'
from   Teamleader.V2.Quotations p
join   Teamleader.V2.NotesById('quotation', p.id) d
", "{res:fenladex_teamleader_quotation_notes}");

            // Project files are read from ProjectsV2 with 'nextgenProject', and the parent columns
            // get the 'project_' prefix.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProjectFilesV2All", false, @"
select d.*
,      p.* prefix with 'project_'
from   Teamleader.V2.ProjectsV2 p
join   Teamleader.V2.FilesByTypeAndId('nextgenProject', p.id) d
", "{res:fenladex_teamleader_project_files}");

            // Ticket files pair the type string 'ticket' with ids from Tickets, and the ticket
            // columns follow as 'ticket_'.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "TicketFilesAll", false, @"
select d.*
,      p.* prefix with 'ticket_'
from   Teamleader.V2.Tickets p
join   Teamleader.V2.FilesByTypeAndId('ticket', p.id) d
", "{res:fenladex_teamleader_ticket_files}");

            // Project notes use the same ProjectsV2 rows, 'nextgenProject' type string and
            // 'project_' prefix as project files.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProjectNotesV2All", false, @"
select d.*
,      p.* prefix with 'project_'
from   Teamleader.V2.ProjectsV2 p
join   Teamleader.V2.NotesById('nextgenProject', p.id) d
", "{res:fenladex_teamleader_project_notes}");

            // TaskAssigneesByTaskIdV2 takes only the id, with no type string. Tasks without
            // assignees drop out because the join is inner.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "TaskAssigneesV2All", false, @"
select d.*
,      p.* prefix with 'task_'
from   Teamleader.V2.TasksV2 p
join   Teamleader.V2.TaskAssigneesByTaskIdV2(p.id) d
", "{res:fenladex_teamleader_task_assignees}");

            // This has the same shape as the task assignees view but is driven by ProjectsV2 rows
            // and ProjectAssigneesByProjectIdV2.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProjectAssigneesV2All", false, @"
select d.*
,      p.* prefix with 'task_'
from   Teamleader.V2.ProjectsV2 p
join   Teamleader.V2.ProjectAssigneesByProjectIdV2(p.id) d
", "{res:fenladex_teamleader_project_assignees}");

            // Every join is a left outer join and tests subject_type, so each time-tracking row
            // matches at most the one subject table its type names and keeps null columns
            // elsewhere. The coalesce picks the project from the direct join, then the milestone's
            // project, then the task's project. For a row with subject_type 'milestone' and
            // subject_id M, pjt and tak stay null, mse matches M, msepjt matches mse.project_id,
            // and project_reference becomes msepjt.reference.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "TimeTrackingAll", false, @"
select ttg.*
,      coalesce(pjt.reference, msepjt.reference, takpjt.reference) 
       project_reference
       label '{res:fenladex_tlr_project_reference}'
,      coalesce(pjt.title, msepjt.title, takpjt.title) 
       project_title
       label '{res:fenladex_tlr_project_title}'
,      coalesce(pjt.status, msepjt.status, takpjt.status) 
       project_status
       label '{res:fenladex_tlr_project_status}'
,      coalesce(pjt.customer_id, msepjt.customer_id, takpjt.customer_id) 
       project_customer_id
       label '{res:fenladex_tlr_project_customer_id}'
,      pjt.id 
       project_direct_id
       label '{res:fenladex_tlr_project_direct_id}'
,      pjt.reference 
       project_direct_reference
       label '{res:fenladex_tlr_project_direct_reference}'
,      pjt.title 
       project_direct_title
       label '{res:fenladex_tlr_project_direct_title}'
,      pjt.status 
       project_direct_status
       label '{res:fenladex_tlr_project_direct_status}'
,      pjt.customer_id 
       project_direct_customer_id
       label '{res:fenladex_tlr_project_direct_customer_id}'
,      mse.id 
       milestone_id
       label '{res:fenladex_tlr_milestone_id}'
,      mse.name 
       milestone_name
       label '{res:fenladex_tlr_milestone_name}'
,      mse.status 
       milestone_status
       label '{res:fenladex_tlr_milestone_status}'
,      mse.project_id 
       milestone_project_id
       label '{res:fenladex_tlr_milestone_project_id}'
,      tak.id 
       task_id
       label '{res:fenladex_tlr_task_id}'
,      tak.title 
       task_title
       label '{res:fenladex_tlr_task_title}'
,      tak.completed 
       task_completed
       label '{res:fenladex_tlr_task_completed}'
,      evt.title 
       event_title
       label '{res:fenladex_tlr_event_title}'
,      evt.starts_at 
       event_starts_at
       label '{res:fenladex_tlr_event_starts_at}'
,      evt.ends_at 
       event_ends_at
       label '{res:fenladex_tlr_event_ends_at}'
,      ctt.id 
       contact_id
       label '{res:fenladex_tlr_contact_id}'
,      ctt.first_name 
       contact_first_name
       label '{res:fenladex_tlr_contact_first_name}'
,      ctt.last_name 
       contact_last_name
       label '{res:fenladex_tlr_contact_last_name}'
,      ctt.status 
       contact_status
       label '{res:fenladex_tlr_contact_status}'
,      cpy.name 
       company_name
       label '{res:fenladex_tlr_company_name}'
,      cpy.status 
       company_status
       label '{res:fenladex_tlr_company_status}'
from   Teamleader.V2.TimeTracking ttg
--
-- Note that Teamleader is phasing out Projects V1 in the V2 API.
-- An error can occur such as 'You have no access to this module' (itgentlr073).
--
left
outer
join   Teamleader.V2.Projects pjt
on     ttg.subject_type = 'project'
and    pjt.id = ttg.subject_id
--
-- Note that Teamleader is phasing out Milestone from Projects V1 in the V2 API.
-- An error can occur such as 'You have no access to this module' (itgentlr074).
--
left
outer
join   Teamleader.V2.Milestones mse
on     ttg.subject_type = 'milestone'
and    mse.id = ttg.subject_id
--
-- Note that Teamleader is phasing out Projects V1 in the V2 API.
-- An error can occur such as 'You have no access to this module' (itgentlr073).
--
left
outer
join   Teamleader.V2.Projects msepjt
on     msepjt.id = mse.project_id
left
outer
join   Teamleader.V2.Tasks tak
on     ttg.subject_type = 'todo'
and    tak.id = ttg.subject_id
--
-- Note that Teamleader is phasing out Projects V1 in the V2 API.
-- An error can occur such as 'You have no access to this module' (itgentlr073).
--
left
outer
join   Teamleader.V2.Projects takpjt
on     takpjt.id = tak.project_id
--left
--outer
--join   Teamleader.V2.Tickets tkt
--on     ttg.subject_type = 'ticket'
--and    tkt.id = ttg.subject_id
left
outer
join   Teamleader.V2.Events evt
on     ttg.subject_type = 'event'
and    evt.id = ttg.subject_id
left
outer
join   Teamleader.V2.Contacts ctt
on     ttg.subject_type = 'contact'
and    ctt.id = ttg.subject_id
left
outer
join   Teamleader.V2.Companies cpy
on     ttg.subject_type = 'company'
and    cpy.id = ttg.subject_id
", "{res:fenladex_teamleader_time_tracking}");

            // The aliases are reversed here: l is the quotation and p is the line. p.* comes
            // first, and the quotation's columns follow under 'quotation_'.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "QuotationLinesAll", false, @"
select p.*
,      l.* prefix with 'quotation_'
from   Teamleader.V2.Quotations l
join   Teamleader.V2.QuotationLinesById(l.id) p
", "{res:fenladex_teamleader_quotation_lines}");

            // Each ticket fans out into its messages, and the ticket columns are appended with the
            // 'ticket_' prefix.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "TicketMessagesAll", false, @"
select p.*
,      l.* prefix with 'ticket_'
from   Teamleader.V2.Tickets l
join   Teamleader.V2.TicketMessagesByTicketId(l.id) p
", "{res:fenladex_teamleader_ticket_messages}");

            // Only the function's columns are returned. A contact with no company links
            // contributes no rows.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ContactCompanies", false, @"
select p.*
from   Teamleader.V2.Contacts l
join   Teamleader.V2.ContactCompaniesByContactId(l.id) p
", "{res:fenladex_teamleader_calls}");

            // The view name comes from the TableTimeTrackingMaterials member instead of a literal,
            // so renaming the view means changing that member. Only material columns are returned.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, TableTimeTrackingMaterials, false, @"
select p.* 
from   Teamleader.V2.TimeTracking l
join   Teamleader.V2.TimeTrackingMaterialsByTimeTrackingId(l.id) p
", "{res:fenladex_teamleader_time_tracking_materials}");

            // The name comes from the CreditNotesAllViewName member. Each CreditNotes list row
            // drives a CreditNotesById lookup, and only the lookup's columns are kept.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, CreditNotesAllViewName, false, @"
select p.* 
from   Teamleader.V2.CreditNotes l
join   Teamleader.V2.CreditNotesById(l.id) p
", "{res:fenladex_teamleader_credit_notes}");

            // This returns grouped lines per credit note. The next view returns the ungrouped
            // lines through a separate function.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "CreditNoteGroupedLines", false, @"
select p.*
from   Teamleader.V2.CreditNotes l
join   Teamleader.V2.CreditNoteGroupedLinesByCreditNoteId(l.id) p
", "{res:fenladex_teamleader_credit_note_grouped_lines}");

            // This returns ungrouped credit note lines. Credit notes without lines produce no
            // rows.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "CreditNoteLines", false, @"
select p.*
from   Teamleader.V2.CreditNotes l
join   Teamleader.V2.CreditNoteLinesByCreditNoteId(l.id) p
", "{res:fenladex_teamleader_credit_note_lines}");

            // CallById is evaluated for each Calls row, and only its detail columns are returned.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "CallsAll", false, @"
select p.*
from   Teamleader.V2.Calls l
join   Teamleader.V2.CallById(l.id) p
", "{res:fenladex_teamleader_calls}");

            // This uses the same list-then-detail shape as the calls view, applied to Departments.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "DepartmentsAll", false, @"
select p.*
from   Teamleader.V2.Departments l
join   Teamleader.V2.DepartmentById(l.id) p
", "{res:fenladex_teamleader_departments}");

            // This uses the same list-then-detail shape, applied to Meetings.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "MeetingsAll", false, @"
select p.*
from   Teamleader.V2.Meetings l
join   Teamleader.V2.MeetingById(l.id) p
", "{res:fenladex_teamleader_meetings}");

            // Both l and p carry the listed columns. The except drops them from p, so each appears
            // once, taken from the list row l, and the detail row adds only the columns outside
            // the list. For example, name comes from l.name and not p.name.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "CompaniesAll", false, @"
select l.*
,      p.* except (id,name,status,business_type_type,business_type_id,vat_number,national_identification_number,local_business_number,iban,bic,language,preferred_currency,payment_term_type,payment_term_days,invoicing_preferences_electronic_invoicing_address,responsible_user_type,responsible_user_id,added_at,updated_at,web_url)
from   Teamleader.V2.Companies l
join   Teamleader.V2.CompanyById(l.id) p
", "{res:fenladex_teamleader_companies}");

            // Same scheme for contacts: first_name, last_name and the other listed columns come
            // from the list row, and ContactById adds the rest.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ContactsAll", false, @"
select l.*
,      p.* except (id,first_name,last_name,status,salutation,website,gender,birthdate,iban,bic,national_identification_number,local_business_number,language,payment_term_type,payment_term_days,invoicing_preferences_electronic_invoicing_address,added_at,updated_at,web_url)
from   Teamleader.V2.Contacts l
join   Teamleader.V2.ContactById(l.id) p
", "{res:fenladex_teamleader_contacts}");

            // For deals, the long except list removes every column the list row already supplies,
            // including the flattened *_type and *_id pairs.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "DealsAll", false, @"
select l.*
,      p.* except (id,title,summary,reference,status,lead_customer_type,lead_customer_id,lead_contact_person_type,lead_contact_person_id,department_type,department_id,estimated_value_amount,estimated_value_currency,estimated_closing_date,estimated_probability,weighted_value_amount,weighted_value_currency,purchase_order_number,current_phase_type,current_phase_id,responsible_user_type,responsible_user_id,closed_at,source_type,source_id,lost_reason_type,lost_reason_id,lost_reason_remark,created_at,updated_at,web_url)
from   Teamleader.V2.Deals l
join   Teamleader.V2.DealById(l.id) p
", "{res:fenladex_teamleader_deals}");

            // For tasks, the columns in the except list come from Tasks, and TaskById contributes
            // only the columns outside that list.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "TasksAll", false, @"
select l.*
,      p.* except (id,description,title,completed,completed_at,due_on,estimated_duration_unit,estimated_duration_value,work_type_type,work_type_id,assignee_type,assignee_id,customer_type,customer_id,milestone_type,milestone_id,deal_type,deal_id,project_type,project_id,priority)
from   Teamleader.V2.Tasks l
join   Teamleader.V2.TaskById(l.id) p
", "{res:fenladex_teamleader_tasks}");

            // Only l.* is selected, but the inner join still applies. A ticket for which
            // TicketById yields no row disappears, and one yielding several rows repeats.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "TicketsAll", false, @"
select l.*
from   Teamleader.V2.Tickets l
join   Teamleader.V2.TicketById(l.id) p
", "{res:fenladex_teamleader_tickets}");

            // For products, stock and unit columns in the except list come from the Products list
            // row.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProductsAll", false, @"
select l.*
,      p.* except (id,name,description,code,added_at,updated_at,unit_type,unit_id,stock_amount,configuration_stock_threshold_minimum,configuration_stock_threshold_action)
from   Teamleader.V2.Products l
join   Teamleader.V2.ProductById(l.id) p
", "{res:fenladex_teamleader_products}");

            // For projects, the budget and actuals columns named in the except list come from the
            // Projects list row rather than from ProjectById.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProjectsAll", false, @"
select l.*
,      p.* except (id,reference,title,description,status,customer_type,customer_id,starts_on,due_on,source_type,source_id,actuals_billable_amount_amount,actuals_billable_amount_currency,actuals_costs_amount,actuals_costs_currency,actuals_result_amount,actuals_result_currency,actuals_profit_percentage,budget_provided_amount,budget_provided_currency,budget_spent_total_amount,budget_spent_total_currency,budget_spent_time_amount,budget_spent_time_currency,budget_spent_materials_amount,budget_spent_materials_currency,budget_remaining_amount,budget_remaining_currency,budget_allocated_amount,budget_allocated_currency,budget_forecasted_amount,budget_forecasted_currency)
from   Teamleader.V2.Projects l
join   Teamleader.V2.ProjectById(l.id) p
", "{res:fenladex_teamleader_projects}");

            // Each history row gets its phase name through the inner join on DealPhases. A history
            // row whose phase_id has no match in DealPhases is dropped.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "DealPhaseHistories", false, @"
select phe.Name
       deal_phase_name
       label '{res:fenladex_teamleader_deal_phase_name}'
,      p.*
from   Teamleader.V2.Deals l
join   Teamleader.V2.DealPhaseHistoryByDealId(l.id) p
join   Teamleader.V2.DealPhases phe
on     phe.id = p.phase_id
", "{res:fenladex_teamleader_deal_phase_histories}");

            // l is the invoice and p the line. The invoice columns follow the line columns under
            // 'invoice_'.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "InvoiceLinesAll", false, @"
select p.*
,      l.* prefix with 'invoice_'
from   Teamleader.V2.Invoices l
join   Teamleader.V2.InvoiceLinesById(l.id) p
", "{res:fenladex_teamleader_invoice_lines}");

            // Prefixing l turns l.id into project_id, which would collide with p.project_id. The
            // except removes p's project_* copies, so each project_ column comes from the Projects
            // row.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProjectMilestones", false, @"
select p.* except (project_id,project_reference,project_title,project_description,project_status,project_purchase_order_number,project_starts_on,project_due_on)
,      l.* prefix with 'project_'
from   Teamleader.V2.Projects l
join   Teamleader.V2.ProjectMilestonesByProjectId(l.id) p
", "{res:fenladex_teamleader_project_milestones}");

            // This uses the same collision avoidance as milestones: p's project_* columns are
            // excluded, and the Projects row supplies them with the 'project_' prefix.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProjectParticipants", false, @"
select p.* except (project_id,project_reference,project_title,project_description,project_status,project_purchase_order_number,project_starts_on,project_due_on)
,      l.* prefix with 'project_'
from   Teamleader.V2.Projects l
join   Teamleader.V2.ProjectParticipantsByProjectId(l.id) p
", "{res:fenladex_teamleader_project_participants}");

            // Here only project_id and project_type are excluded from p. Prefixing l supplies
            // project_id from the Projects row.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProjectItems", false, @"
select p.* except (project_id,project_type)
,      l.* prefix with 'project_'
from   Teamleader.V2.Projects l
join   Teamleader.V2.ProjectItemsByProjectId(l.id) p
", "{res:fenladex_teamleader_project_items}");

            // The user columns get 'usr_' in their names, and their labels get the
            // {res:fenladex_user} text followed by a space in front, so they stay apart from event
            // columns in both.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "UserEvents", false, @"
select evt.*
,      usr.* prefix with 'usr_' label prefix with '{res:fenladex_user} '
from   Teamleader.V2.users usr
join   Teamleader.V2.events(usr.id) evt
", "{res:fenladex_teamleader_user_events}");

            // The join condition keeps only custom-field entries that have at least one value
            // column set. Joining CustomFieldDefinitions on definition_id adds type, label, group
            // and required, and drops entries whose definition has no match. Entry columns get
            // 'cfe_' and company columns get 'cpy_'.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "CompanyCustomFieldValues", false, @"
select cfd.type
       cfd_type
,      cfd.label
       cfd_label
,      cfd.group
       cfd_group
,      cfd.required
       cfd_required
,      cpydet.* prefix with 'cfe_'
,      cpy.* prefix with 'cpy_'
from   Teamleader.V2.companies cpy
join   Teamleader.V2.CustomFieldsByCompanyId(cpy.id) cpydet
on     ( cpydet.value_as_string is not null
         or
         cpydet.value_as_number is not null
         or
         cpydet.value_as_number is not null
         or
         cpydet.value_as_array is not null
         or
         cpydet.value_as_boolean is not null
         or
         cpydet.value_object_id is not null
       )
join   Teamleader.V2.CustomFieldDefinitions cfd
on     cfd.id = cpydet.definition_id
", "{res:fenladex_teamleader_company_custom_field_values}");

            // This is the contact version of the custom-field view, with entry columns under
            // 'cfe_' and contact columns under 'ctt_'.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ContactCustomFieldValues", false, @"
select cfd.type
       cfd_type
,      cfd.label
       cfd_label
,      cfd.group
       cfd_group
,      cfd.required
       cfd_required
,      cttdet.* prefix with 'cfe_'
,      ctt.* prefix with 'ctt_'
from   Teamleader.V2.contacts ctt
join   Teamleader.V2.CustomFieldsByContactId(ctt.id) cttdet
on     ( cttdet.value_as_string is not null
         or
         cttdet.value_as_number is not null
         or
         cttdet.value_as_number is not null
         or
         cttdet.value_as_array is not null
         or
         cttdet.value_as_boolean is not null
         or
         cttdet.value_object_id is not null
       )
join   Teamleader.V2.CustomFieldDefinitions cfd
on     cfd.id = cttdet.definition_id
", "{res:fenladex_teamleader_contact_custom_field_values}");

            // This is the deal version, with entry columns under 'dfe_' and deal columns under
            // 'del_'.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "DealCustomFieldValues", false, @"
select cfd.type
       cfd_type
,      cfd.label
       cfd_label
,      cfd.group
       cfd_group
,      cfd.required
       cfd_required
,      deldet.* prefix with 'dfe_'
,      del.* prefix with 'del_'
from   Teamleader.V2.deals del
join   Teamleader.V2.CustomFieldsByDealId(del.id) deldet
on     ( deldet.value_as_string is not null
         or
         deldet.value_as_number is not null
         or
         deldet.value_as_number is not null
         or
         deldet.value_as_array is not null
         or
         deldet.value_as_boolean is not null
         or
         deldet.value_object_id is not null
       )
join   Teamleader.V2.CustomFieldDefinitions cfd
on     cfd.id = deldet.definition_id
", "{res:fenladex_teamleader_deal_custom_field_values}");

            // This is the invoice version. Entry columns take 'ife_', and the invoice row, aliased
            // bribetra, takes 'bribetra_'.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "InvoiceCustomFieldValues", false, @"
select cfd.type
       cfd_type
,      cfd.label
       cfd_label
,      cfd.group
       cfd_group
,      cfd.required
       cfd_required
,      ivedet.* prefix with 'ife_'
,      bribetra.* prefix with 'bribetra_'
from   Teamleader.V2.invoices bribetra
join   Teamleader.V2.CustomFieldsByInvoiceId(bribetra.id) ivedet
on     ( ivedet.value_as_string is not null
         or
         ivedet.value_as_number is not null
         or
         ivedet.value_as_number is not null
         or
         ivedet.value_as_array is not null
         or
         ivedet.value_as_boolean is not null
         or
         ivedet.value_object_id is not null
       )
join   Teamleader.V2.CustomFieldDefinitions cfd
on     cfd.id = ivedet.definition_id
", "{res:fenladex_teamleader_invoice_custom_field_values}");

            // This is the milestone version, with 'mfe_' for entries and 'mse_' for milestone
            // columns.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "MilestoneCustomFieldValues", false, @"
select cfd.type
       cfd_type
,      cfd.label
       cfd_label
,      cfd.group
       cfd_group
,      cfd.required
       cfd_required
,      msedet.* prefix with 'mfe_'
,      mse.* prefix with 'mse_'
from   Teamleader.V2.milestones mse
join   Teamleader.V2.CustomFieldsByMilestoneId(mse.id) msedet
on     ( msedet.value_as_string is not null
         or
         msedet.value_as_number is not null
         or
         msedet.value_as_number is not null
         or
         msedet.value_as_array is not null
         or
         msedet.value_as_boolean is not null
         or
         msedet.value_object_id is not null
       )
join   Teamleader.V2.CustomFieldDefinitions cfd
on     cfd.id = msedet.definition_id
", "{res:fenladex_teamleader_milestone_custom_field_values}");

            // This is the product version, with 'pfe_' for entries and 'pdt_' for product columns.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProductCustomFieldValues", false, @"
select cfd.type
       cfd_type
,      cfd.label
       cfd_label
,      cfd.group
       cfd_group
,      cfd.required
       cfd_required
,      pdtdet.* prefix with 'pfe_'
,      pdt.* prefix with 'pdt_'
from   Teamleader.V2.products pdt
join   Teamleader.V2.CustomFieldsByProductId(pdt.id) pdtdet
on     ( pdtdet.value_as_string is not null
         or
         pdtdet.value_as_number is not null
         or
         pdtdet.value_as_number is not null
         or
         pdtdet.value_as_array is not null
         or
         pdtdet.value_as_boolean is not null
         or
         pdtdet.value_object_id is not null
       )
join   Teamleader.V2.CustomFieldDefinitions cfd
on     cfd.id = pdtdet.definition_id
", "{res:fenladex_teamleader_product_custom_field_values}");

            // This is the project version. Entries also use 'pfe_', like products, and project
            // columns use 'pjt_'.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProjectCustomFieldValues", false, @"
select cfd.type
       cfd_type
,      cfd.label
       cfd_label
,      cfd.group
       cfd_group
,      cfd.required
       cfd_required
,      pjtdet.* prefix with 'pfe_'
,      pjt.* prefix with 'pjt_'
from   Teamleader.V2.projects pjt
join   Teamleader.V2.CustomFieldsByProjectId(pjt.id) pjtdet
on     ( pjtdet.value_as_string is not null
         or
         pjtdet.value_as_number is not null
         or
         pjtdet.value_as_number is not null
         or
         pjtdet.value_as_array is not null
         or
         pjtdet.value_as_boolean is not null
         or
         pjtdet.value_object_id is not null
       )
join   Teamleader.V2.CustomFieldDefinitions cfd
on     cfd.id = pjtdet.definition_id
", "{res:fenladex_teamleader_project_custom_field_values}");

            // This is the task version, with 'tfe_' for entries and 'tak_' for task columns.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "TaskCustomFieldValues", false, @"
select cfd.type
       cfd_type
,      cfd.label
       cfd_label
,      cfd.group
       cfd_group
,      cfd.required
       cfd_required
,      takdet.* prefix with 'tfe_'
,      tak.* prefix with 'tak_'
from   Teamleader.V2.tasks tak
join   Teamleader.V2.CustomFieldsByTaskId(tak.id) takdet
on     ( takdet.value_as_string is not null
         or
         takdet.value_as_number is not null
         or
         takdet.value_as_number is not null
         or
         takdet.value_as_array is not null
         or
         takdet.value_as_boolean is not null
         or
         takdet.value_object_id is not null
       )
join   Teamleader.V2.CustomFieldDefinitions cfd
on     cfd.id = takdet.definition_id
", "{res:fenladex_teamleader_task_custom_field_values}");

            // Here p is the ProjectsV2 parent and l holds the lines. The 'project_' prefix
            // therefore applies to p, and the line columns come first.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "ProjectLinesV2All", false, @"
select l.*
,      p.* prefix with 'project_'
from   Teamleader.V2.ProjectsV2 p
join   Teamleader.V2.ProjectLinesByProjectIdV2(p.Id) l
", "{res:fenladex_teamleader_project_lines}");

            // This is the subscription version, with 'cfn_' for entries and 'ssn_' for
            // subscription columns.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "SubscriptionCustomFieldValues", false, @"
select cfd.type
       cfd_type
,      cfd.label
       cfd_label
,      cfd.group
       cfd_group
,      cfd.required
       cfd_required
,      ssndet.* prefix with 'cfn_'
,      ssn.* prefix with 'ssn_'
from   Teamleader.V2.Subscriptions ssn
join   Teamleader.V2.CustomFieldsBySubscriptionId(ssn.id) ssndet
on     ( ssndet.value_as_string is not null
         or
         ssndet.value_as_number is not null
         or
         ssndet.value_as_number is not null
         or
         ssndet.value_as_array is not null
         or
         ssndet.value_as_boolean is not null
         or
         ssndet.value_object_id is not null
       )
join   Teamleader.V2.CustomFieldDefinitions cfd
on     cfd.id = ssndet.definition_id
", "{res:fenladex_teamleader_subscription_custom_field_values}");

            // Subscription lines return only detail columns. Subscriptions without lines give no
            // rows.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "SubscriptionLinesAll", false, @"
select p.*
from   Teamleader.V2.Subscriptions l
join   Teamleader.V2.SubscriptionLinesBySubscriptionId(l.id) p
", "{res:fenladex_teamleader_subscription_lines}");

            // This returns the grouped form of subscription lines, using the same shape as the
            // ungrouped view.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "SubscriptionGroupedLinesAll", false, @"
select p.*
from   Teamleader.V2.Subscriptions l
join   Teamleader.V2.SubscriptionGroupedLinesBySubscriptionId(l.id) p
", "{res:fenladex_teamleader_subscription_grouped_lines}");

            // Order lines follow the same list-then-lines shape, applied to Orders.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "OrderLinesAll", false, @"
select p.*
from   Teamleader.V2.Orders l
join   Teamleader.V2.OrderLinesByOrderId(l.id) p
", "{res:fenladex_teamleader_order_lines}");

            // This returns the grouped form of order lines.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "OrderGroupedLinesAll", false, @"
select p.*
from   Teamleader.V2.Orders l
join   Teamleader.V2.OrderGroupedLinesByOrderId(l.id) p
", "{res:fenladex_teamleader_order_grouped_lines}");

            // This is a left outer join, so a user without days off still yields one row, with
            // null p columns and only usr_email from the user. The where clause removes users
            // whose Status is 'deactivated'.
            queryDefinitions.Add(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, "UserDaysOffAll", false, @"
select p.* 
,      l.email usr_email
from   Teamleader.V2.Users l
left
outer
join   Teamleader.V2.UserDaysOffByUserId(l.id) p
where  l.Status != 'deactivated'
", "{res:fenladex_teamleader_user_days_off}");

            // Foreign keys.

            queryDefinitions.SetForeignKeys(owner, executionOptions, sqlExecutionStep, MainCatalog, KatDefault, foreignKeys);

            // The field is written only here, after every Add and the SetForeignKeys call. A
            // caller passing the outer null check therefore gets the collection with all views and
            // foreign keys in place.
            predefinedQueryDefinitions = queryDefinitions;
          }
        }
      }

      // This returns the cached instance, so callers after the first build all receive the same
      // collection object.
      return predefinedQueryDefinitions;
    }
  }
}
