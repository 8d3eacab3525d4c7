/*
 * Builds the predefined procedures through which the Moneybird provider acts on records: sending,
 * reminding, paying, booking bank mutations, changing estimates, depreciating and disposing of
 * assets, and more. Each RegisterProcedure call pairs a procedure name and two help texts with an
 * HTTP verb, a lambda that builds the request path from the call's arguments, an optional body
 * builder, and the declared parameters. At call time the argument values pass through accessors
 * such as GetEscapedString, GetOptionalChoice or GetRequiredDate into the path string and a JSON
 * body built with System.Text.Json.Nodes. Lambdas and declarations are tied only by the parameter
 * name strings, so renaming a parameter means changing both sides.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.OData;
using System;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text.Json;
using System.Text.Json.Nodes;
using static System.String;

namespace Draritix.Data.Providers.Moneybird {
    public partial class MoneybirdProvider : JsonProviderFromHttpWithOAuthBase, IFileManagementProvider {
        /// <summary>
        /// Static, and fed only by its two arguments, which it hands on unchanged to every
        /// RegisterProcedure and Create*Parameter call so that each procedure and parameter is
        /// built with the same global state and execution options. Calls are grouped by the kind of
        /// record they act on; no registration reads another, so their order only sets the order in
        /// which they are added to result. Body builders come in three shapes: an inline lambda, a
        /// method group such as BuildExportBody, BuildDepreciationBody or BuildJournalSourceBody,
        /// or null where no body is built in this method.
        /// </summary>
        static PredefinedPackageFunctions BuildPackageFunctions(GlobalState globalState, ExecutionOptions executionOptions) {
            // Created fresh on each call of this method, filled by every RegisterProcedure call
            // below, and returned at the end, so two calls of BuildPackageFunctions give two
            // separate collections.
            PredefinedPackageFunctions result = new PredefinedPackageFunctions();
            // The delivery method choices for send_sales_invoice alone. Peppol appears in this
            // list and in no other list here, so only the sending of a sales invoice offers it.
            // The array is captured by the body lambda, so the same array is consulted on every
            // call of that procedure.
            string[] salesInvoiceDeliveryMethods = new string[] { "Email", "Peppol", "Manual" };
            // Shared by send_sales_invoice_reminders and send_estimate, both of whose parameter
            // texts offer Email or Manual without Peppol. Changing this list changes what both
            // procedures accept at once.
            string[] estimateDeliveryMethods = new string[] { "Email", "Manual" };

            // Sending and reminding.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "send_sales_invoice",
                "Sends a sales invoice, or schedules its sending.",
                "Sends the invoice to the contact now, by e-mail, Peppol or manually, with the defaults of the contact and the workflow for what is not given; with sending_scheduled true it is sent on invoice_date instead. Sends e-mail to the contact.",
                "PATCH",
                s => "/sales_invoices/" + s.GetEscapedString("sales_invoice_id") + "/send_invoice",
                s => NestJsonObject(
                    "sales_invoice_sending",
                    BuildJsonObject(
                        ("delivery_method", ToJsonString(s.GetOptionalChoice("delivery_method", salesInvoiceDeliveryMethods))),
                        ("sending_scheduled", ToJsonBoolean(s.GetOptionalBool("sending_scheduled"))),
                        ("deliver_ubl", ToJsonBoolean(s.GetOptionalBool("deliver_ubl"))),
                        ("mergeable", ToJsonBoolean(s.GetOptionalBool("mergeable"))),
                        ("email_address", ToJsonString(s.GetOptionalString("email_address"))),
                        ("email_message", ToJsonString(s.GetOptionalString("email_message"))),
                        ("invoice_date", ToJsonString(s.GetOptionalDate("invoice_date"))))),
                CreateStringParameter(globalState, executionOptions, "sales_invoice_id", true, "The sales invoice to send."),
                CreateStringParameter(globalState, executionOptions, "delivery_method", false, "Email, Peppol or Manual; the delivery method of the contact when absent."),
                CreateStringParameter(globalState, executionOptions, "email_address", false, "The address to send to by e-mail, instead of the address of the contact."),
                CreateStringParameter(globalState, executionOptions, "email_message", false, "The text of the e-mail, instead of the text of the workflow."),
                CreateBooleanParameter(globalState, executionOptions, "deliver_ubl", "Whether to attach the UBL file to the e-mail."),
                CreateBooleanParameter(globalState, executionOptions, "sending_scheduled", "Whether to schedule the sending on invoice_date instead of sending now."),
                CreateDateTimeParameter(globalState, executionOptions, "invoice_date", false, "The date of a scheduled sending."),
                CreateBooleanParameter(globalState, executionOptions, "mergeable", "Whether scheduled invoices of the same contact and date are merged into one before sending."));

            // One call yields one reminder: the body is an object whose sales_invoice_reminders
            // array holds exactly one element built from the arguments. The four ids are read with
            // GetRequiredString, matching their required flags. sales_invoice_ids is declared as a
            // string parameter of comma-separated ids, yet it reaches the body through
            // GetRequiredJsonArray rather than as text. Unlike the two sending procedures, the
            // body is built as a JsonObject directly instead of through NestJsonObject, and the
            // path carries no id because the contact travels in the body.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "send_sales_invoice_reminders",
                "Sends a reminder of open sales invoices of one contact.",
                "One reminder holds the sales invoices given, which share the workflow, document style and identity given. Sends e-mail to the contact.",
                "POST",
                p => "/sales_invoices/send_reminders",
                p => new JsonObject() {
                    ["sales_invoice_reminders"] = new JsonArray(
                        BuildJsonObject(
                            ("contact_id", ToJsonString(p.GetRequiredString("contact_id"))),
                            ("workflow_id", ToJsonString(p.GetRequiredString("workflow_id"))),
                            ("document_style_id", ToJsonString(p.GetRequiredString("document_style_id"))),
                            ("identity_id", ToJsonString(p.GetRequiredString("identity_id"))),
                            ("sales_invoice_ids", p.GetRequiredJsonArray("sales_invoice_ids")),
                            ("reminder_text", ToJsonString(p.GetOptionalString("reminder_text"))),
                            ("delivery_method", ToJsonString(p.GetOptionalChoice("delivery_method", estimateDeliveryMethods))),
                            ("email_address", ToJsonString(p.GetOptionalString("email_address")))))
                },
                CreateStringParameter(globalState, executionOptions, "contact_id", true, "The contact to remind."),
                CreateStringParameter(globalState, executionOptions, "workflow_id", true, "The workflow of the sales invoices."),
                CreateStringParameter(globalState, executionOptions, "document_style_id", true, "The document style of the sales invoices."),
                CreateStringParameter(globalState, executionOptions, "identity_id", true, "The identity of the sales invoices."),
                CreateStringParameter(globalState, executionOptions, "sales_invoice_ids", true, "The sales invoices in the reminder, as ids separated by commas."),
                CreateStringParameter(globalState, executionOptions, "reminder_text", false, "The text of the reminder; the text of the next step of the workflow when absent."),
                CreateStringParameter(globalState, executionOptions, "delivery_method", false, "Email or Manual; the delivery method of the contact when absent."),
                CreateStringParameter(globalState, executionOptions, "email_address", false, "The address to send to by e-mail, instead of the address of the contact."));

            // The lifecycle of a sales invoice.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "duplicate_credit_invoice",
                "Makes a credit invoice of a sales invoice.",
                "The credit invoice is a new draft sales invoice; with detail_ids it credits only those lines.",
                "PATCH",
                r => "/sales_invoices/" + r.GetEscapedString("sales_invoice_id") + "/duplicate_creditinvoice",
                s => BuildJsonObject(("detail_ids", s.GetOptionalJsonArray("detail_ids"))),
                CreateStringParameter(globalState, executionOptions, "sales_invoice_id", true, "The sales invoice to credit."),
                CreateStringParameter(globalState, executionOptions, "detail_ids", false, "The lines to credit, as ids separated by commas; all lines when absent."));

            // Example: a sales_invoice_id of 123 gives the path
            // /sales_invoices/123/mark_as_dubious. Every id placed in a path in this method goes
            // through GetEscapedString before concatenation, while values chosen from a list go
            // through GetRequiredChoice. The body holds only the optional dubious_date, converted
            // with ToJsonString.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "mark_sales_invoice_as_dubious",
                "Marks a sales invoice as dubious.",
                "Books the open amount as a dubious debt.",
                "PATCH",
                t => "/sales_invoices/" + t.GetEscapedString("sales_invoice_id") + "/mark_as_dubious",
                u => BuildJsonObject(("dubious_date", ToJsonString(u.GetOptionalDate("dubious_date")))),
                CreateStringParameter(globalState, executionOptions, "sales_invoice_id", true, "The sales invoice."),
                CreateDateTimeParameter(globalState, executionOptions, "dubious_date", false, "The date of the booking; today when absent."));

            // The choice list for book_method holds a single entry, revenue, and is built inline
            // each time the body lambda runs rather than shared like the delivery method arrays.
            // Both the date and book_method are optional, so a call with only sales_invoice_id is
            // possible.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "mark_sales_invoice_as_uncollectible",
                "Marks a sales invoice as uncollectible.",
                "Books the open amount as uncollectible.",
                "PATCH",
                v => "/sales_invoices/" + v.GetEscapedString("sales_invoice_id") + "/mark_as_uncollectible",
                w => BuildJsonObject(("uncollectible_date", ToJsonString(w.GetOptionalDate("uncollectible_date"))), ("book_method", ToJsonString(w.GetOptionalChoice("book_method", new string[] { "revenue" })))),
                CreateStringParameter(globalState, executionOptions, "sales_invoice_id", true, "The sales invoice."),
                CreateDateTimeParameter(globalState, executionOptions, "uncollectible_date", false, "The date of the booking; today when absent."),
                CreateStringParameter(globalState, executionOptions, "book_method", false, "revenue to book the amount against the revenue."));

            // Pause and resume send a POST whose body is an empty JsonObject built fresh per call.
            // The procedures further down that take no body fields pass null as the body builder
            // instead. Example: a sales_invoice_id of 55 gives /sales_invoices/55/pause.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "pause_sales_invoice",
                "Pauses the workflow of a sales invoice.",
                "No automatic step of the workflow, such as a reminder, runs while the invoice is paused.",
                "POST",
                x => "/sales_invoices/" + x.GetEscapedString("sales_invoice_id") + "/pause",
                y => new JsonObject(),
                CreateStringParameter(globalState, executionOptions, "sales_invoice_id", true, "The sales invoice."));

            // The counterpart of pause_sales_invoice: the same parameter and the same empty body,
            // with only the last path segment, resume instead of pause, and the help texts
            // differing.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "resume_sales_invoice",
                "Resumes the workflow of a paused sales invoice.",
                "The automatic steps of the workflow run again.",
                "POST",
                z => "/sales_invoices/" + z.GetEscapedString("sales_invoice_id") + "/resume",
                aa => new JsonObject(),
                CreateStringParameter(globalState, executionOptions, "sales_invoice_id", true, "The sales invoice."));

            // The body nests every field under payment. payment_date and price are read with
            // required accessors, matching their required flags; price_base and the account,
            // mutation, ledger and invoice ids are optional and each is read on its own, so the
            // pairings the long description lists between manual_payment_action and those ids are
            // not checked in this body. The action list holds seven values, and its order matches
            // the parameter text. Example: a payment of 100 on an invoice in the base currency of
            // the administration leaves price_base out, by the text of that parameter.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "register_sales_invoice_payment",
                "Registers a payment of a sales invoice.",
                "Creates a payment, not through the deprecated register_payment. manual_payment_action names the kind: private_payment and cash_payment need financial_account_id, bank_transfer needs financial_mutation_id, balance_settlement needs ledger_account_id and invoices_settlement needs invoice_id.",
                "POST",
                ab => "/sales_invoices/" + ab.GetEscapedString("sales_invoice_id") + "/payments",
                ac => new JsonObject {
                    ["payment"] = BuildJsonObject(
                        ("payment_date", ToJsonString(ac.GetRequiredDate("payment_date"))),
                        ("price", ToJsonString(ac.GetRequiredAmount("price"))),
                        ("price_base", ToJsonString(ac.GetOptionalAmount("price_base"))),
                        ("financial_account_id", ToJsonString(ac.GetOptionalString("financial_account_id"))),
                        ("financial_mutation_id", ToJsonString(ac.GetOptionalString("financial_mutation_id"))),
                        ("transaction_identifier", ToJsonString(ac.GetOptionalString("transaction_identifier"))),
                        ("manual_payment_action", ToJsonString(ac.GetOptionalChoice(
                            "manual_payment_action",
                            new string[] { "private_payment", "payment_without_proof", "cash_payment", "rounding_error", "bank_transfer", "balance_settlement", "invoices_settlement" }))),
                        ("ledger_account_id", ToJsonString(ac.GetOptionalString("ledger_account_id"))),
                        ("invoice_id", ToJsonString(ac.GetOptionalString("invoice_id"))))
                },
                CreateStringParameter(globalState, executionOptions, "sales_invoice_id", true, "The sales invoice paid."),
                CreateDateTimeParameter(globalState, executionOptions, "payment_date", true, "The date of the payment."),
                CreateDecimalParameter(globalState, executionOptions, "price", true, "The amount paid, in the currency of the invoice."),
                CreateDecimalParameter(globalState, executionOptions, "price_base", false, "The amount paid in the base currency of the administration; required for an invoice in another currency."),
                CreateStringParameter(globalState, executionOptions, "financial_account_id", false, "The bank account or cash register of the payment."),
                CreateStringParameter(globalState, executionOptions, "financial_mutation_id", false, "The bank mutation the payment is linked to."),
                CreateStringParameter(globalState, executionOptions, "transaction_identifier", false, "A reference of the transaction elsewhere, such as of the payment service provider."),
                CreateStringParameter(globalState, executionOptions, "manual_payment_action", false, "private_payment, payment_without_proof, cash_payment, rounding_error, bank_transfer, balance_settlement or invoices_settlement."),
                CreateStringParameter(globalState, executionOptions, "ledger_account_id", false, "The ledger account of a balance settlement."),
                CreateStringParameter(globalState, executionOptions, "invoice_id", false, "The document settled against in an invoices settlement."));

            // Takes only the credit invoice id: the amount, date and ledger account named in the
            // long text are not parameters, so the body is an empty JsonObject and everything else
            // follows from the credit invoice itself. Example: a credit invoice id of 77 gives
            // /sales_invoices/77/register_payment_creditinvoice.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "register_credit_invoice_payment",
                "Settles a credit invoice against the sales invoice it credits.",
                "Books one payment on each invoice on the settlements ledger account, dated today, for the total of the credit invoice.",
                "PATCH",
                ae => "/sales_invoices/" + ae.GetEscapedString("sales_invoice_id") + "/register_payment_creditinvoice",
                af => new JsonObject(),
                CreateStringParameter(globalState, executionOptions, "sales_invoice_id", true, "The credit invoice."));

            // Estimates.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "bill_estimate",
                "Makes a sales invoice of an accepted estimate.",
                "The sales invoice is a new draft with the lines of the estimate.",
                "PATCH",
                ag => "/estimates/" + ag.GetEscapedString("estimate_id") + "/bill_estimate",
                ah => new JsonObject(),
                CreateStringParameter(globalState, executionOptions, "estimate_id", true, "The accepted estimate."));

            // Unlike most bodies here, state is assigned straight from GetRequiredChoice without
            // ToJsonString, relying on the value's own conversion to JsonNode. The six states in
            // the choice list match the parameter text word for word, so adding or removing a
            // state means changing both. Example: an estimate_id of 8 with state accepted gives
            // /estimates/8/change_state and a body holding only state.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "change_estimate_state",
                "Changes the state of an estimate.",
                "Changes the state only, without sending or billing. Moneybird refuses some changes, such as from draft to open.",
                "PATCH",
                ai => "/estimates/" + ai.GetEscapedString("estimate_id") + "/change_state",
                aj => new JsonObject {
                    ["state"] = aj.GetRequiredChoice("state", new string[] { "accepted", "rejected", "open", "late", "billed", "archived" })
                },
                CreateStringParameter(globalState, executionOptions, "estimate_id", true, "The estimate."),
                CreateStringParameter(globalState, executionOptions, "state", true, "accepted, rejected, open, late, billed or archived."));

            // The body is wrapped by NestJsonObject under estimate_sending, in the same way
            // send_sales_invoice wraps its body under sales_invoice_sending. The delivery method
            // is checked against estimateDeliveryMethods, shared with the reminders. sign_online
            // is declared without a required flag and read with GetOptionalBool, then converted
            // with ToJsonBoolean, as the other boolean parameters read in lambdas here are.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "send_estimate",
                "Sends an estimate.",
                "Sends the estimate to the contact, by e-mail or manually, with the defaults of the contact and the workflow for what is not given. Sends e-mail to the contact.",
                "PATCH",
                al => "/estimates/" + al.GetEscapedString("estimate_id") + "/send_estimate",
                am => NestJsonObject(
                    "estimate_sending",
                    BuildJsonObject(
                        ("delivery_method", ToJsonString(am.GetOptionalChoice("delivery_method", estimateDeliveryMethods))),
                        ("email_address", ToJsonString(am.GetOptionalString("email_address"))),
                        ("email_message", ToJsonString(am.GetOptionalString("email_message"))),
                        ("sign_online", ToJsonBoolean(am.GetOptionalBool("sign_online"))))),
                CreateStringParameter(globalState, executionOptions, "estimate_id", true, "The estimate to send."),
                CreateStringParameter(globalState, executionOptions, "delivery_method", false, "Email or Manual; the delivery method of the contact when absent."),
                CreateStringParameter(globalState, executionOptions, "email_address", false, "The address to send to by e-mail, instead of the address of the contact."),
                CreateStringParameter(globalState, executionOptions, "email_message", false, "The text of the e-mail, instead of the text of the workflow."),
                CreateBooleanParameter(globalState, executionOptions, "sign_online", "Whether the contact can sign the estimate online."));

            // Contacts.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "archive_contact",
                "Archives a contact.",
                "An archived contact keeps its invoices and documents.",
                "PATCH",
                an => "/contacts/" + an.GetEscapedString("contact_id") + "/archive",
                null,
                CreateStringParameter(globalState, executionOptions, "contact_id", true, "The contact to archive."));

            // Bank mutations.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "link_booking",
                "Links a bank mutation to a booking.",
                "Processes the mutation against an invoice, document, ledger account or payment batch. Only a mutation with settlement state settled, authorised or pending and an open amount can be linked. For booking type LedgerAccount the amount goes in price_base.",
                "PATCH",
                ao => "/financial_mutations/" + ao.GetEscapedString("financial_mutation_id") + "/link_booking",
                ap => BuildJsonObject(
                    ("booking_type", ToJsonString(ap.GetRequiredChoice(
                        "booking_type",
                        new string[] {
                            "SalesInvoice",
                            "Document",
                            "LedgerAccount",
                            "PaymentTransactionBatch",
                            "PurchaseTransaction",
                            "NewPurchaseInvoice",
                            "NewReceipt",
                            "PaymentTransaction",
                            "PurchaseTransactionBatch",
                            "ExternalSalesInvoice",
                            "Payment",
                            "VatDocument"
                        }))),
                    ("booking_id", ToJsonString(ap.GetOptionalString("booking_id"))),
                    ("price_base", ToJsonString(ap.GetOptionalAmount("price_base"))),
                    ("price", ToJsonString(ap.GetOptionalAmount("price"))),
                    ("description", ToJsonString(ap.GetOptionalString("description"))),
                    ("payment_batch_identifier", ToJsonString(ap.GetOptionalString("payment_batch_identifier"))),
                    ("project_id", ToJsonString(ap.GetOptionalString("project_id"))),
                    ("mark_open_sepa_transaction_as_paid", ToJsonBoolean(ap.GetOptionalBool("mark_open_sepa_transaction_as_paid")))),
                CreateStringParameter(globalState, executionOptions, "financial_mutation_id", true, "The bank mutation."),
                CreateStringParameter(globalState, executionOptions, "booking_type", true, "SalesInvoice, Document, LedgerAccount, PaymentTransactionBatch, PurchaseTransaction, NewPurchaseInvoice, NewReceipt, PaymentTransaction, PurchaseTransactionBatch, ExternalSalesInvoice, Payment or VatDocument."),
                CreateStringParameter(globalState, executionOptions, "booking_id", false, "The record linked, of the booking type; absent for NewPurchaseInvoice and NewReceipt."),
                CreateDecimalParameter(globalState, executionOptions, "price_base", false, "The amount in the base currency of the administration."),
                CreateDecimalParameter(globalState, executionOptions, "price", false, "The amount in the currency of the invoice."),
                CreateStringParameter(globalState, executionOptions, "description", false, "The description of the booking."),
                CreateStringParameter(globalState, executionOptions, "payment_batch_identifier", false, "The identifier of the payment batch."),
                CreateStringParameter(globalState, executionOptions, "project_id", false, "The project of the booking."),
                CreateBooleanParameter(globalState, executionOptions, "mark_open_sepa_transaction_as_paid", "Whether an open SEPA transaction is marked as paid."));

            // A DELETE that still carries a body: booking_type and booking_id sit in the JSON
            // object rather than in the path, which names only the mutation. The accepted types,
            // Payment or LedgerAccountBooking, differ from the list of link_booking above: linking
            // takes LedgerAccount while unlinking takes LedgerAccountBooking. Both values are
            // assigned without ToJsonString.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "unlink_booking",
                "Unlinks a booking from a bank mutation.",
                "Removes a payment or a ledger account booking from the mutation, which is then open again for the amount.",
                "DELETE",
                aq => "/financial_mutations/" + aq.GetEscapedString("financial_mutation_id") + "/unlink_booking",
                ar => new JsonObject {
                    ["booking_type"] = ar.GetRequiredChoice("booking_type", new string[] { "Payment", "LedgerAccountBooking" }),
                    ["booking_id"] = ar.GetRequiredString("booking_id")
                },
                CreateStringParameter(globalState, executionOptions, "financial_mutation_id", true, "The bank mutation."),
                CreateStringParameter(globalState, executionOptions, "booking_type", true, "Payment or LedgerAccountBooking."),
                CreateStringParameter(globalState, executionOptions, "booking_id", true, "The payment or ledger account booking to unlink."));

            // Recurring sales invoices, time entries and webhooks.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "deactivate_recurring_sales_invoice",
                "Stops a recurring sales invoice.",
                "No new sales invoice is made; the recurring sales invoice and the invoices it made are kept. Moneybird refuses one of an active subscription.",
                "PATCH",
                at => "/recurring_sales_invoices/" + at.GetEscapedString("recurring_sales_invoice_id") + "/deactivate",
                null,
                CreateStringParameter(globalState, executionOptions, "recurring_sales_invoice_id", true, "The recurring sales invoice."));

            // Stop and resume of a time entry, like archive_contact,
            // deactivate_recurring_sales_invoice and the webhook pair, pass null as the body
            // builder, so only the verb and the path carry the action. Example: a time_entry_id of
            // 9 gives /time_entries/9/stop.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "stop_time_entry",
                "Stops the timer of a time entry.",
                "A stopped time entry is left as it is.",
                "PATCH",
                au => "/time_entries/" + au.GetEscapedString("time_entry_id") + "/stop",
                null,
                CreateStringParameter(globalState, executionOptions, "time_entry_id", true, "The time entry."));

            // Same shape as stop_time_entry with the resume segment. The condition in the long
            // text, that only a timer started today can be resumed, is not checked in this
            // registration; the only parameter is the id.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "resume_time_entry",
                "Resumes the timer of a stopped time entry.",
                "Only a timer started today can be resumed; an active timer of the user is stopped first.",
                "PATCH",
                av => "/time_entries/" + av.GetEscapedString("time_entry_id") + "/resume",
                null,
                CreateStringParameter(globalState, executionOptions, "time_entry_id", true, "The time entry."));

            // activate_webhook and deactivate_webhook differ only in the last path segment and
            // their help texts; both take webhook_id alone and build no body.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "activate_webhook",
                "Activates a deactivated webhook.",
                "The webhook receives the events again.",
                "PATCH",
                aw => "/webhooks/" + aw.GetEscapedString("webhook_id") + "/activate",
                null,
                CreateStringParameter(globalState, executionOptions, "webhook_id", true, "The webhook."));

            // The counterpart of activate_webhook. Example: a webhook_id of 3 gives
            // /webhooks/3/deactivate.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "deactivate_webhook",
                "Deactivates a webhook.",
                "The webhook receives no new events; retries already planned still run.",
                "PATCH",
                ax => "/webhooks/" + ax.GetEscapedString("webhook_id") + "/deactivate",
                null,
                CreateStringParameter(globalState, executionOptions, "webhook_id", true, "The webhook."));

            // Exports.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "start_export",
                "Starts an export of a year: the audit file, the brugstaat or the ledger accounts.",
                "The export runs at Moneybird and is added to the downloads when ready, from where it is read as a file. The audit file needs a year with journal entries and ledger accounts with unique account ids; the brugstaat needs RGS codes on every ledger account.",
                "POST",
                ay => "/reports/export/" + ay.GetRequiredChoice("export", new string[] { "auditfile", "brugstaat", "ledger_accounts" }),
                BuildExportBody,
                CreateStringParameter(globalState, executionOptions, "export", true, "auditfile, brugstaat or ledger_accounts."),
                CreateTableFunctionParameter(globalState, executionOptions, "year", "int64", "int64", true, "The year to export."),
                CreateStringParameter(globalState, executionOptions, "version", false, "The XAF version of the audit file: 3.2 or 4.0; 3.2 when absent."));

            // Subscriptions.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "create_one_off_sales_invoice",
                "Adds a one-off sales invoice to the next invoice of a subscription.",
                "The sales invoice is scheduled for the date of the next invoice of the subscription and merged with it when sent, so the contact receives one invoice.",
                "POST",
                az => "/subscriptions/" + az.GetEscapedString("subscription_id") + "/create_and_schedule_one_off_sales_invoice",
                ba => new JsonObject {
                    ["sales_invoice"] = BuildJsonObject(
                        ("details_attributes", ba.GetJsonItems("details")),
                        ("invoice_date", ToJsonString(ba.GetOptionalDate("invoice_date"))))
                },
                CreateStringParameter(globalState, executionOptions, "subscription_id", true, "The subscription."),
                CreateStringParameter(globalState, executionOptions, "details", true, "The lines as a JSON array of objects with, for example, description, price, amount, tax_rate_id and ledger_account_id."),
                CreateDateTimeParameter(globalState, executionOptions, "invoice_date", false, "The date to schedule the invoice for; the date of the next invoice of the subscription when absent."));

            // Assets.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "add_asset_value_change",
                "Adds a value change to an asset: a manual or arbitrary change of an amount, a divestment or a full depreciation.",
                "A manual change books an amount on a date, which Moneybird refuses when it exceeds the value of the asset on that date; an arbitrary change also leaves the linear depreciation after it to be recreated with add_asset_linear_value_changes. A divestment and a full depreciation take the value of the asset on the date; a full depreciation also records the disposal of the asset.",
                "POST",
                bc => "/assets/" + bc.GetEscapedString("asset_id") + "/value_changes/" + bc.GetRequiredChoice("kind", new string[] { "manual", "arbitrary", "divestment", "full_depreciation" }),
                BuildDepreciationBody,
                CreateStringParameter(globalState, executionOptions, "asset_id", true, "The asset."),
                CreateStringParameter(globalState, executionOptions, "kind", true, "manual, arbitrary, divestment or full_depreciation."),
                CreateDateTimeParameter(globalState, executionOptions, "date", true, "The date of the value change."),
                CreateDecimalParameter(globalState, executionOptions, "amount", false, "The amount of a manual or arbitrary change, negative for a depreciation; not taken for a divestment or a full depreciation."),
                CreateStringParameter(globalState, executionOptions, "description", false, "The description of the value change; required by Moneybird for every kind but a divestment."),
                CreateBooleanParameter(globalState, executionOptions, "externally_booked", "Whether a manual or arbitrary change is booked elsewhere, so Moneybird books no journal entry for it."));

            // Pairs with the arbitrary kind of add_asset_value_change above, whose help text
            // points here to rebuild the linear depreciation after such a change. There, the kind
            // picks the last path segment, as full_depreciation on asset 7 gives
            // /assets/7/value_changes/full_depreciation with the body from BuildDepreciationBody.
            // Here the segment is fixed, so the path is
            // /assets/7/value_changes/retroactive_linear_value_changes, and no body builder is
            // passed.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "add_asset_linear_value_changes",
                "Creates the linear depreciation of an asset that is missing.",
                "Creates the monthly value changes of the depreciation plan from the purchase date to today that do not exist yet, as after creating an asset with a purchase date in the past or after an arbitrary change.",
                "POST",
                bd => "/assets/" + bd.GetEscapedString("asset_id") + "/value_changes/retroactive_linear_value_changes",
                null,
                CreateStringParameter(globalState, executionOptions, "asset_id", true, "The asset."));

            // Both body fields are required: date is assigned straight from GetRequiredDate
            // without a conversion helper, and reason comes from a list of four values. The body
            // is a flat object, not nested under a key as the sending and payment bodies are.
            // Example: asset 7 with reason sold gives a POST to /assets/7/disposals.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "dispose_asset",
                "Disposes of an asset.",
                "Ends the asset on the date, for the reason given. Moneybird refuses a disposal before the asset is fully depreciated on the date; a full depreciation with add_asset_value_change records the disposal itself.",
                "POST",
                be => "/assets/" + be.GetEscapedString("asset_id") + "/disposals",
                bf => new JsonObject {
                    ["date"] = bf.GetRequiredDate("date"),
                    ["reason"] = bf.GetRequiredChoice("reason", new string[] { "out_of_use", "sold", "private_withdrawal", "divested" })
                },
                CreateStringParameter(globalState, executionOptions, "asset_id", true, "The asset."),
                CreateDateTimeParameter(globalState, executionOptions, "date", true, "The date of the disposal."),
                CreateStringParameter(globalState, executionOptions, "reason", true, "out_of_use, sold, private_withdrawal or divested."));

            // The body comes from BuildJournalSourceBody. Both id parameters are declared optional
            // because the help text asks for exactly one of them, and a required flag on either
            // would rule out giving only the other.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "add_asset_source",
                "Adds a booking as a source of an asset.",
                "The source is a line of a purchase invoice or receipt, or an entry of a general journal document, booked on the ledger account of the asset. Name exactly one of the two.",
                "POST",
                bh => "/assets/" + bh.GetEscapedString("asset_id") + "/sources",
                BuildJournalSourceBody,
                CreateStringParameter(globalState, executionOptions, "asset_id", true, "The asset."),
                CreateStringParameter(globalState, executionOptions, "detail_id", false, "The line of a purchase invoice or receipt."),
                CreateStringParameter(globalState, executionOptions, "general_journal_document_entry_id", false, "The entry of a general journal document."));

            // Two ids go into the path, each escaped on its own: an asset_id of 7 and a source_id
            // of 12 give /assets/7/sources/12. A DELETE with null as the body builder, so nothing
            // but the path names the source.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "remove_asset_source",
                "Removes a source from an asset.",
                "The booking stays; only its link to the asset is removed.",
                "DELETE",
                bi => "/assets/" + bi.GetEscapedString("asset_id") + "/sources/" + bi.GetEscapedString("source_id"),
                null,
                CreateStringParameter(globalState, executionOptions, "asset_id", true, "The asset."),
                CreateStringParameter(globalState, executionOptions, "source_id", true, "The source, as in AssetSources."));

            // The kind goes straight into the last path segment after the reinvestment_reserve_
            // prefix: purchase on asset 7 gives /assets/7/reinvestment_reserve_purchase, and sale
            // gives /assets/7/reinvestment_reserve_sale. amount is required and assigned to the
            // body directly. remove_asset_reinvestment_reserve builds the same path, so the two
            // stay in step only while both keep the same prefix and the same choice list.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "add_asset_reinvestment_reserve",
                "Books a part of an asset against the reinvestment reserve (herinvesteringsreserve).",
                "A purchase funds part of the purchase value from the reserve, at most the value to depreciate; a sale books the book result of a disposal to the reserve and needs a disposal. An asset has at most one of each.",
                "POST",
                bj => "/assets/" + bj.GetEscapedString("asset_id") + "/reinvestment_reserve_" + bj.GetRequiredChoice("kind", new string[] { "purchase", "sale" }),
                bk => new JsonObject {
                    ["amount"] = bk.GetRequiredAmount("amount")
                },
                CreateStringParameter(globalState, executionOptions, "asset_id", true, "The asset."),
                CreateStringParameter(globalState, executionOptions, "kind", true, "purchase or sale."),
                CreateDecimalParameter(globalState, executionOptions, "amount", true, "The amount."));

            // The same path as add_asset_reinvestment_reserve, sent with DELETE and no body
            // builder. Since the help text allows an asset at most one purchase and one sale, kind
            // alone selects the booking and no booking id is taken.
            RegisterProcedure(
                globalState,
                executionOptions,
                result,
                "remove_asset_reinvestment_reserve",
                "Removes the reinvestment reserve purchase or sale of an asset.",
                "Removes the booking against the reinvestment reserve made with add_asset_reinvestment_reserve.",
                "DELETE",
                bl => "/assets/" + bl.GetEscapedString("asset_id") + "/reinvestment_reserve_" + bl.GetRequiredChoice("kind", new string[] { "purchase", "sale" }),
                null,
                CreateStringParameter(globalState, executionOptions, "asset_id", true, "The asset."),
                CreateStringParameter(globalState, executionOptions, "kind", true, "purchase or sale."));

            // The collection now holds every procedure registered above, in the order of the
            // calls.
            return result;
        }
    }
}
