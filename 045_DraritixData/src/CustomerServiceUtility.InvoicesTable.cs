/*
 * Builds the specification of the customer invoices table in one static method. It creates an
 * empty specification from the class name and code constants, then appends column definitions in a
 * fixed order and adds the shared central logging columns. It then declares five indexes, four
 * flagged unique and one not, and returns the result. The columns fall into groups: party and
 * invoice identity, amounts in euro and in invoice currency, dates and payment status, attached
 * PDF and XML files, derived lateness figures, email send records and online payment status. Index
 * columns are referenced by name, so they must match the names given to AddColumn.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Draritix.Basics;
using Array = System.Array;
using Exception = System.Exception;

namespace Draritix.Data
{
   public static partial class CustomerServiceUtility
   {
      #region tables

      /// <summary>
      /// Returns a new specification on each call. The owner and executionOptions arguments are
      /// passed unchanged to every helper and index, while manager is used only for the logging
      /// metrics.
      /// </summary>
      public static TableSpecification GetCsInvoicesTableSpecificationV9(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
      {
         // Name and code come from class constants rather than literals, so every reference to
         // this table reads the same value.
         string name = CsInvoicesTableName;
         string code = CsInvoicesTableCode;

         // Every later call adds to this one object, so the specification is complete only after
         // the last index has been added.
         var parent = NewTableSpecification(owner, executionOptions, name, code);
         parent.Documentation = "Invoices of customers as booked in Exact Online.";

         // Arguments after the column name follow one pattern: the data type, then a length used
         // by string columns, then two size values used by decimal columns, then the flag that the
         // existing comment below reads as nullability (false means required). Four slots left
         // null, the column documentation and a final null slot follow. Here the sizes 15 and 0
         // give a whole number of up to fifteen digits.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "pty_id"
            , "decimal"
            , null
            , 15
            , 0
            , false
            , null
            , null
            , null
            , null
            , "Identifier of the party to which the invoice is addressed."
            , null
         );

         // A length of 30 bounds the account code, and the false flag makes it required on every
         // row.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_invoice_to_code"
            , "string"
            , 30
            , null
            , null
            , false
            , null
            , null
            , null
            , null
            , "Code of the customer account in Exact Online to which the invoice is addressed."
            , null
         );

         // This column is also the only column of the unique index cs_bribetra_nk, so two rows
         // with the same invoice number cannot both be stored.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_invoice_number"
            , "decimal"
            , null
            , 15
            , 0
            , false
            , null
            , null
            , null
            , null
            , "Number of the invoice in Exact Online."
            , null
         );

         // Sizes 13 and 2 leave two digits after the point and eleven before it, so the largest
         // amount is 99,999,999,999.99. This euro amount also feeds payment_score and is the last
         // column of index cs_bribetra_n1.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_amount_dc"
            , "decimal"
            , null
            , 13
            , 2
            , false
            , null
            , null
            , null
            , null
            , "Total amount of the invoice in euro."
            , null
         );

         // The outstanding amount uses the same 13,2 size as the total, so any total value also
         // fits here.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_outstanding_amount_dc"
            , "decimal"
            , null
            , 13
            , 2
            , false
            , null
            , null
            , null
            , null
            , "Amount of the invoice still to be paid, in euro."
            , null
         );

         // A length of 3 fits a three-letter code such as EUR. The two fc amount columns that
         // follow are expressed in this currency.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_currency"
            , "string"
            , 3
            , null
            , null
            , false
            , null
            , null
            , null
            , null
            , "Code of the currency of the invoice, such as EUR."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_amount_fc"
            , "decimal"
            , null
            , 13
            , 2
            , false
            , null
            , null
            , null
            , null
            , "Total amount of the invoice in the currency of the invoice."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_outstanding_amount_fc"
            , "decimal"
            , null
            , 13
            , 2
            , false
            , null
            , null
            , null
            , null
            , "Amount of the invoice still to be paid, in the currency of the invoice."
            , null
         );

         // Required, like the due date below. The documentation of eol_last_seen_open_date names
         // this value as its fallback when an invoice was never seen open.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_invoice_date"
            , "datetime"
            , null
            , null
            , null
            , false
            , null
            , null
            , null
            , null
            , "Date of the invoice."
            , null
         );

         // The due date is one input of payment_late_days and the third column of index
         // cs_bribetra_n1.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_due_date"
            , "datetime"
            , null
            , null
            , null
            , false
            , null
            , null
            , null
            , null
            , "Date on which payment of the invoice is due."
            , null
         );

         // From here the free-text columns take length 250 and the true flag, so rows without a
         // description, name or reference are allowed.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_description"
            , "string"
            , 250
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Description of the invoice."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_invoice_to_name"
            , "string"
            , 250
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Name of the customer account in Exact Online to which the invoice is addressed."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_payment_reference"
            , "string"
            , 250
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Payment reference to state when paying the invoice."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_your_reference"
            , "string"
            , 250
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Reference of the customer on the invoice, such as an order number."
            , null
         );

         // Precision 1 with scale 0 holds a single digit, which is enough for the five documented
         // codes 1 to 5. This column leads index cs_bribetra_n1.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_payment_status_code"
            , "decimal"
            , null
            , 1
            , 0
            , false
            , null
            , null
            , null
            , null
            , "Code of the payment status of the invoice: 1 open, 2 overdue, 3 paid, 4 credit or 5 unknown."
            , null
         );

         // The text column is required even though the code already carries the status, so every
         // row must store both.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_payment_status_text"
            , "string"
            , 250
            , null
            , null
            , false
            , null
            , null
            , null
            , null
            , "Translatable text of the payment status of the invoice."
            , null
         );

         // Together with eol_due_date, this date is the input to payment_late_days.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_last_seen_open_date"
            , "datetime"
            , null
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Last date on which the invoice was seen open, or the invoice date when it was never seen open."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_filename_pdf"
            , "string"
            , 250
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "File name of the PDF file of the invoice."
            , null
         );

         // Each file type has one name column and one binary content column, and all four are
         // optional.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_file_pdf"
            , "byte[]"
            , null
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Contents of the PDF file of the invoice."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_filename_xml"
            , "string"
            , 250
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "File name of the XML file of the invoice."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_file_xml"
            , "byte[]"
            , null
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Contents of the XML file of the invoice."
            , null
         );

         // Precision 6 allows up to 999,999 days. For example, an invoice due on the 1st and last
         // seen open on the 31st of the same month is 30 days late.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "payment_late_days"
            , "decimal"
            , null
            , 6
            , 0
            , true
            , null
            , null
            , null
            , null
            , "Number of days between the due date and the last day the invoice was seen open; empty for an open, credit or unknown invoice."
            , null
         );

         // For example, 30 days late on a euro amount of 1,000.00 gives 30 × 1000 / 100 = 300.
         // Scale 0 stores only a whole number.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "payment_score"
            , "decimal"
            , null
            , 15
            , 0
            , true
            , null
            , null
            , null
            , null
            , "Score for late payment of the invoice, being the days late times the amount in euro divided by 100; empty when not paid late."
            , null
         );

         // Precision 2 allows values up to 99, which is wider than the levels 1 to 5 this column
         // is documented to hold.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "eol_dunning_level"
            , "decimal"
            , null
            , 2
            , 0
            , true
            , null
            , null
            , null
            , null
            , "Highest level of payment reminder for the invoice in Exact Online, from 1 to 5; empty when no reminder applies."
            , null
         );

         // The column name comes from a shared constant rather than a literal. The unique index
         // "cs_bribetra_uk_uid" refers to the same constant, so renaming must happen in one place. The
         // column is not nullable, because every row needs a value for that unique index to
         // identify it.
         AddColumn(
            owner
            , executionOptions
            , parent
            , CsUnmappedIuidsTableCode
            , "guid"
            , null
            , null
            , null
            , false
            , null
            , null
            , null
            , null
            , "Unique identifier of the invoice."
            , null
         );

         // The email columns come in pairs of an address and a sent moment: one pair for the
         // invoice and one for each of three reminders. All of them are optional.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "email_invoice_address"
            , "string"
            , 250
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Email address to which the invoice was sent."
            , null
         );

         // Sent moments are kept in UTC, as the column name and documentation state.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "email_invoice_sent_date_utc"
            , "datetime"
            , null
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Moment the invoice was sent by email in UTC."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "email_reminder1_address"
            , "string"
            , 250
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Email address to which the first payment reminder for the invoice was sent."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "email_reminder1_sent_date_utc"
            , "datetime"
            , null
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Moment the first payment reminder for the invoice was sent by email in UTC."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "email_reminder2_address"
            , "string"
            , 250
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Email address to which the second payment reminder for the invoice was sent."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "email_reminder2_sent_date_utc"
            , "datetime"
            , null
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Moment the second payment reminder for the invoice was sent by email in UTC."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "email_reminder3_address"
            , "string"
            , 250
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Email address to which the third payment reminder for the invoice was sent."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "email_reminder3_sent_date_utc"
            , "datetime"
            , null
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Moment the third payment reminder for the invoice was sent by email in UTC."
            , null
         );

         // The pay_ columns hold the latest online payment: when its status last changed, when it
         // completed, its provider and its status code. All of them are optional.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "pay_last_date_utc"
            , "datetime"
            , null
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Moment in UTC of the last status of an online payment of the invoice."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "pay_last_completed_utc"
            , "datetime"
            , null
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Moment in UTC at which the last online payment of the invoice was completed."
            , null
         );

         // Provider name and status code are each limited to 30 characters.
         AddColumn(
            owner
            , executionOptions
            , parent
            , "pay_last_provider"
            , "string"
            , 30
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Name of the payment provider of the last online payment of the invoice, such as RABOSMARTPAY."
            , null
         );

         AddColumn(
            owner
            , executionOptions
            , parent
            , "pay_last_status_code"
            , "string"
            , 30
            , null
            , null
            , true
            , null
            , null
            , null
            , null
            , "Status code of the last online payment of the invoice, such as COMPLETED."
            , null
         );

         // This runs after all invoice columns have been added and before the indexes are
         // declared, and it is the only use of the manager argument.
         AddDefaultCentralLoggingMetrics(
            owner
            , executionOptions
            , manager
            , parent
            , false
            , true
         );

         // The boolean after the index name is true for the pk, uk and nk indexes and false for
         // n1. No AddColumn call in this method adds ID_COLUMN.
         parent.Indexes.Add(
            new IndexSpecification(
               owner
               , executionOptions
               , "cs_bribetra_pk"
               , true
               , new string[]
               { ID_COLUMN }
            )
         );

         // ORIG_SYSTEM_REFERENCE is a column-name constant, and the unique flag allows each of its
         // values in at most one row.
         parent.Indexes.Add(
            new IndexSpecification(
               owner
               , executionOptions
               , "cs_bribetra_uk_ose"
               , true
               , new string[]
               { ORIG_SYSTEM_REFERENCE }
            )
         );

         // This is a second unique key alongside the source reference, built on the same constant
         // as the guid column.
         parent.Indexes.Add(
            new IndexSpecification(
               owner
               , executionOptions
               , "cs_bribetra_uk_uid"
               , true
               , new string[]
               { CsUnmappedIuidsTableCode }
            )
         );

         // This unique key enforces the rule that eol_invoice_number identifies an invoice on its
         // own.
         parent.Indexes.Add(
            new IndexSpecification(
               owner
               , executionOptions
               , "cs_bribetra_nk"
               , true
               , new string[]
               { "eol_invoice_number" }
            )
         );

         // Column order matters because the index leads with the status code, then party, due date
         // and amount. It therefore fits lookups such as the overdue invoices of one party ordered
         // by due date.
         parent.Indexes.Add(
            new IndexSpecification(
               owner
               , executionOptions
               , "cs_bribetra_n1"
               , false
               , new string[]
               {
                  "eol_payment_status_code"
                  , "pty_id"
                  , "eol_due_date"
                  , "eol_amount_dc"
               }
            )
         );

         // Returns the object created at the start, now with all its columns and indexes attached.
         return parent;
      }

      #endregion
   }
}
