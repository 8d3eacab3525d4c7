/*
 * Builds the set of predefined packages that this Exact Online REST provider offers, once per
 * provider instance, and hands the same set to every later caller. The set starts from the
 * packages of the OData base provider. Two packages are added to it. eol_invoice holds a pipelined
 * table function, print, which takes 16 parameters, returns rows of 28 columns and is handled by
 * PrintInvoice. eol_premium holds a procedure, set_custom_field_value, which takes eight
 * parameters, returns no rows and is handled by UpdateCustomField. The psqlPackages field and the
 * psqlPackagesLock object are shared by all calls, and a lock with a second null check keeps the
 * construction to a single thread.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using Draritix.Data.Providers.OData;

using Microsoft.OData.Edm;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline
{
    /// <summary>
    /// Data provider for Exact Online accessing data through the REST interface.
    /// </summary>
    public partial class ExactOnlineRestProvider
        : ODataV2WithOAuthProviderBase
        , IDocumentManagement
    {
        /// <summary>
        /// Predefined packages specifically prepared for use with a database served by this provider.
        /// </summary>
        /// <param name="owner">Connection handling shared items.</param>
        /// <param name="executionOptions">Providers in the set determine individual behavior.</param>
        /// <param name="sqlExecutionStep">Step for printing extra warning and error messages, maybe <c>null</c>.</param>
        /// <returns>The available packages.</returns>
        public override PredefinedPackages GetPsqlPackages(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // The packages are built once and cached in psqlPackages for this provider instance.
            // Later calls return that cached set and ignore their owner, executionOptions and
            // sqlExecutionStep arguments. Every definition below is therefore built with the
            // arguments of whichever call came first.
            if (psqlPackages == null)
            {
                // All first-time construction goes through psqlPackagesLock, so only one thread
                // fills the shared collection.
                lock (psqlPackagesLock)
                {
                    // This second null check is needed because a thread that waited on the lock
                    // may find that another thread has already built the set. Without it, the
                    // packages would be built again and replace the instance that earlier callers
                    // already received.
                    if (psqlPackages == null)
                    {
                        // The packages inherited from the OData base come first, and the Exact
                        // Online packages are added to that same collection. The field is assigned
                        // only after the additions are finished, so a caller that passes the outer
                        // check without taking the lock never sees a set without eol_invoice or
                        // eol_premium.
                        var packages = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

                        #region Procedure eol_invoice.print

                        // This collects the functions of the eol_invoice package. At present print
                        // is its only member.
                        PredefinedPackageFunctions eol_invoice__package__functions = new PredefinedPackageFunctions();
                        
                        // These are the input parameters of eol_invoice.print. Division and
                        // InvoiceID are marked true in the fourth argument, as are the send flags
                        // and MapApiErrorToMessage. The fifth argument is the value the parameter
                        // gets: false for the four send flags and true for MapApiErrorToMessage,
                        // so an API error is mapped to a message unless the caller turns this off.
                        // The descriptions give the rule that decides between the flags:
                        // SendOutputBasedOnAccount overrules SendEmailToCustomer and
                        // SendInvoiceToCustomerPostbox, and SendEmailToCustomer overrules
                        // SendInvoiceToCustomerPostbox.
                        TableFunctionParameterList eol_invoice__print__parameters = new TableFunctionParameterList(15)
                            {
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    DivisionColumnName,
                                    "int32",
                                    "int32",
                                    true,
                                    null,
                                    "Division code."),
                                                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "Document",
                                    "guid",
                                    "guid",
                                    false,
                                    null,
                                    "Contains the id of the document that was created."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "DocumentLayout",
                                    "guid",
                                    "guid",
                                    false,
                                    null,
                                    "Based on this layout a PDF is created and attached to an Exact Online document and an email."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "EmailLayout",
                                    "guid",
                                    "guid",
                                    false,
                                    null,
                                    "Based on this layout the email text is produced."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "ExtraText",
                                    "string",
                                    "varchar2",
                                    false,
                                    null,
                                    "Extra text that can be added to the printed document and email."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "InvoiceDate",
                                    "datetime",
                                    "date",
                                    false,
                                    null,
                                    "Date of the invoice."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "InvoiceID",
                                    "guid",
                                    "guid",
                                    true,
                                    null,
                                    "Primary key, Reference to EntryID of SalesInvoice."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "PostboxSender",
                                    "guid",
                                    "guid",
                                    false,
                                    null,
                                    "The postbox from where the message is sent."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "ReportingPeriod",
                                    "int32",
                                    "int32",
                                    false,
                                    null,
                                    "Reporting period."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "ReportingYear",
                                    "int32",
                                    "int32",
                                    false,
                                    null,
                                    "Reporting year."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "SendEmailToCustomer",
                                    "boolean",
                                    "boolean",
                                    true,
                                    false,
                                    "Set to True if an email containing the invoice should be sent to the invoice customer. This option overrules SendInvoiceToCustomerPostbox."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "SendInvoiceToCustomerPostbox",
                                    "boolean",
                                    "boolean",
                                    true,
                                    false,
                                    "Set to True if a postbox message containing the invoice should be sent to the invoice customer."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "SendInvoiceViaPeppol",
                                    "boolean",
                                    "boolean",
                                    true,
                                    false,
                                    "Whether to send via Peppol."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "SendOutputBasedOnAccount",
                                    "boolean",
                                    "boolean",
                                    true,
                                    false,
                                    "Set to True if the output preference should be taken from the account. It will be either Document only, Email or Digital postbox. This option overrules both SendEmailToCustomer and SendInvoiceToCustomerPostbox."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "SenderEmailAddress",
                                    "string",
                                    "varchar2",
                                    false,
                                    null,
                                    "Email address from which the email will be sent. If not specified, the company email address will be used."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "MapApiErrorToMessage",
                                    "boolean",
                                    "boolean",
                                    true,
                                    true,
                                    "Set to True when an API error such as a broken business rule must be mapped to a message.")
                                
                            };
                        
                        // The counter is increased once per column in the initializer below, so it
                        // must start at zero to make the first column ordinal 0.
                        int eol_invoice__print__projection_counter = 0;
                        
                        // Rows returned by eol_invoice.print have 28 columns, and the capacity
                        // matches that count. Each column takes its ordinal from the counter in
                        // list order, so Division is 0, InvoiceID is 1 and Success is 27.
                        // Inserting, removing or moving a column shifts the ordinal of every
                        // column after it. The columns that echo the input settings are followed
                        // by a creation error and success pair for each output channel (document,
                        // email, Peppol, postbox message), then the ApiErrorMessage columns and
                        // the overall Success flag.
                        SqlColumnDefinitionCollection eol_invoice__print__projection = new SqlColumnDefinitionCollection(28)
                        {
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                DivisionColumnName,
                                "int32",
                                "int32",
                                null,
                                true,
                                "Unique code of the partition.",
                                null, null, null, null, null, null, null, null, null, null,
                                false
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "InvoiceID",
                                "guid",
                                "guid",
                                null,
                                true,
                                "Invoice ID.",
                                null, null, null, null, null, null, null, null, null, null,
                                false
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "Document",
                                "guid",
                                "guid",
                                null,
                                true,
                                "Document ID.",
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "DocumentCreationError",
                                "string",
                                "varchar2",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "DocumentCreationSuccess",
                                "string",
                                "varchar2",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "DocumentLayout",
                                "guid",
                                "guid",
                                null,
                                true,
                                "Document layout ID.",
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "EmailCreationError",
                                "string",
                                "varchar2",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "EmailCreationSuccess",
                                "string",
                                "varchar2",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "EmailLayout",
                                "guid",
                                "guid",
                                null,
                                true,
                                "Email layout ID.",
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "ExtraText",
                                "string",
                                "varchar2",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "InvoiceDate",
                                "datetime",
                                "datetime",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "PeppolCreationError",
                                "string",
                                "varchar2",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "PeppolCreationSuccess",
                                "string",
                                "varchar2",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "PostboxMessageCreationError",
                                "string",
                                "varchar2",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "PostboxMessageCreationSuccess",
                                "string",
                                "varchar2",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "PostboxSender",
                                "guid",
                                "guid",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "ReportingPeriod",
                                "int32",
                                "int32",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "ReportingYear",
                                "int32",
                                "int32",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "SendEmailToCustomer",
                                "boolean",
                                "boolean",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "SenderEmailAddress",
                                "string",
                                "varchar2",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "SendInvoiceToCustomerPostbox",
                                "boolean",
                                "boolean",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "SendInvoiceViaPeppol",
                                "boolean",
                                "boolean",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "SendOutputBasedOnAccount",
                                "boolean",
                                "boolean",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "ApiErrorMessageCode",
                                "string",
                                "varchar2",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "ApiErrorMessageText",
                                "string",
                                "varchar2",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "ApiErrorMessageKindRequest",
                                "string",
                                "varchar2",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "ApiErrorMessageNaturalKey",
                                "string",
                                "varchar2",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                true
                            ),
                            
                            new DatabaseColumn(
                                owner,
                                executionOptions,
                                eol_invoice__print__projection_counter++,
                                "Success",
                                "boolean",
                                "boolean",
                                null,
                                true,
                                null,
                                null, null, null, null, null, null, null, null, null, null,
                                false
                            )
                            
                        };
                            
                        // print is registered as a pipelined table function, so calling it
                        // produces rows shaped by the projection above instead of only performing
                        // an action. PrintInvoice is the handler that receives the parameters and
                        // fills those columns. Its output has to stay in line with the column
                        // names and order defined here.
                        eol_invoice__package__functions.AddPipelinedTableFunction(
                            owner,
                            executionOptions,
                            "print",
                            "Print an invoice.",
                            "Print an invoice and return results.",
                            PrintInvoice,
                            eol_invoice__print__parameters,
                            eol_invoice__print__projection
                        );
    
                        #endregion
    
                        // eol_invoice is added only after its function list is complete. The
                        // package name appears twice in this call, once as the key and once inside
                        // the package, and the two must match.
                        packages.AddSafe(owner, executionOptions, "eol_invoice", new PredefinedPackage(owner, executionOptions, "eol_invoice", "Invoice metadata package", "Invoice procedure calls.", eol_invoice__package__functions));
                        
                        #region Procedure eol_premium.set_custom_field_value

                        // This collects the functions of the eol_premium package. Only
                        // set_custom_field_value is registered in it.
                        PredefinedPackageFunctions eol_premium__package__functions = new PredefinedPackageFunctions();
                        
                        // These are the eight parameters of eol_premium.set_custom_field_value.
                        // The division is given by PartitionCodeColumnName as a string, while
                        // eol_invoice.print uses DivisionColumnName as an int32. Keep each type as
                        // it is when copying parameters between the two packages. The first five
                        // parameters are marked true and have no default value. Caption, RefersTo
                        // and Type are marked false. The descriptions list the accepted values for
                        // RefersTo and for Type.
                        TableFunctionParameterList eol_premium__set_custom_field_value__parameters = new TableFunctionParameterList(8)
                            {                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    PartitionCodeColumnName,
                                    "string",
                                    "varchar2",
                                    true,
                                    null,
                                    "Code of the division in which the row with ID LinkId exists."),
                                                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "LinkId",
                                    "guid",
                                    "uniqueidentifier",
                                    true,
                                    null,
                                    "ID of the row to set a custom field value for."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "BusinessComponentName",
                                    "string",
                                    "varchar2",
                                    true,
                                    null,
                                    "Name of the business component as found in the view BussinessComponents."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "PropertyName",
                                    "string",
                                    "varchar2",
                                    true,
                                    null,
                                    "The name of the custom field."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "Value",
                                    "string",
                                    "varchar2",
                                    true,
                                    null,
                                    "The desired new value."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "Caption",
                                    "string",
                                    "varchar2",
                                    false,                                    
                                    null,
                                    "Custom field description."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "RefersTo",
                                    "string",
                                    "varchar2",
                                    false,
                                    null,
                                    "The name of the referencing entity. The supported values are Item, Account, Project, Opportunity, SalesOrder, Contact, User, Employee and Document."),
                                
                                new TableFunctionParameter(
                                    owner,
                                    executionOptions,
                                    "Type",
                                    "string",
                                    "varchar2",
                                    false,
                                    null,
                                    "Represents the data type of the custom field. The supported datatypes are boolean, integer, string, double, date and GUID.")
                                
                            };

                        // set_custom_field_value is added as a procedure with no projection, so it
                        // returns no result rows. SetCustomFieldValue handles the call. The second
                        // description argument is null here, whereas print supplies both texts.
                        eol_premium__package__functions.AddProcedure(
                            owner,
                            executionOptions,
                            "set_custom_field_value",
                            "Set the value of a custom field.", 
                            null,
                            UpdateCustomField,
                            eol_premium__set_custom_field_value__parameters
                        );
                        
                        #endregion

                        // The eol_premium package is registered under the same name that it
                        // carries. This completes the set before construction leaves the lock.
                        packages.AddSafe(owner, executionOptions, "eol_premium", new PredefinedPackage(owner, executionOptions, "eol_premium", "Exact Online Premium", "Exact Online Premium procedure calls.", eol_premium__package__functions));

                        // This assignment is the last step inside the lock. If
                        // base.GetPsqlPackages, a constructor or an AddSafe call throws before
                        // this point, psqlPackages stays null. The next call then runs the whole
                        // construction again, starting from base.GetPsqlPackages and using that
                        // call's own owner, executionOptions and sqlExecutionStep.
                        psqlPackages = packages;
                    }
                }
            }
            // Every call returns the same shared instance, the base packages together with
            // eol_invoice and eol_premium.
            return psqlPackages;
        }
    }
}
