/*
 * Builds general ledger transaction XML from worksheet arguments and uploads it per division
 * through the connection manager's eol_batch_import_xml action. Each argument arrives either as a
 * worksheet range or as a single value, and GetData combines both forms into one result set of
 * rows. That set is split by division code, grouped into transactions by journal, year, period,
 * entry number and optionally account code, and written as one GLTransactions element per
 * transaction with its lines inside. Each division's document is sent separately, and the row
 * counts returned are summed into the message given back to the caller. Failures are rethrown with
 * context values, partial XML and range labels attached to the exception's Data.
 */
using Excel = Microsoft.Office.Interop.Excel;

using System;
using Draritix.Data;
using Draritix.Sql.Core;
using System.IO;
using System.Xml;
using Microsoft.Vbe.Interop;
using System.Collections.Generic;
using System.ComponentModel;
using Draritix.Producer.Data;
using Draritix.Data.Query;
using System.Linq;
using Draritix.Sql.V1;
using Draritix.Basics;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Control
{
  public partial class UdfExactOnline : UdfBase
  {
    /// <summary>
    /// Worksheet function entry point. With process false it returns only a prompt text. With
    /// process true it checks access and licence, collects the rows, uploads one XML document per
    /// division and returns a formatted message with the summed row count and the UTC time. Each
    /// ...R argument may be a worksheet range or a single value. accountCodeInHeader chooses
    /// whether the account code groups transactions and sits on the header, or is written on each
    /// line. executionHint is parsed for options such as showing the rows before posting.
    /// </summary>
    public static object PostEolGlTransactionLinesInformation(
      Draritix.Basics.GlobalState owner,
      Draritix.Basics.ExecutionOptions executionOptions,
      bool process,
      object divisionR,
      object financialYearR,
      object financialPeriodR,
      object journalCodeR,
      object entryNumberR,
      object financialDateR,
      object glAccountCodeR,
      object glAccountCodeIntermediateR,
      object descriptionR,
      object noteR,
      object costCentreCodeR,
      object costUnitCodeR,
      object assetCodeR,
      object projectCodeR,
      object quantityR,
      object accountCodeR,
      object ourRefR,
      object debitAmountR,
      object creditAmountR,
      bool accountCodeInHeader,
      string executionHint
      )
    {
      // Range form of each argument. It stays null when the matching argument was a single value.
      // GetData reads it, and on failure the outer catch turns it into a label for the exception.
      Excel.Range divisionE = null;
      Excel.Range financialYearE = null;
      Excel.Range financialPeriodE = null;
      Excel.Range journalCodeE = null;
      Excel.Range entryNumberE = null;
      Excel.Range financialDateE = null;
      Excel.Range glAccountCodeE = null;
      Excel.Range glAccountCodeIntermediateE = null;
      Excel.Range descriptionE = null;
      Excel.Range noteE = null;
      Excel.Range costCentreCodeE = null;
      Excel.Range costUnitCodeE = null;
      Excel.Range assetCodeE = null;
      Excel.Range projectCodeE = null;
      Excel.Range quantityE = null;
      Excel.Range accountCodeE = null;
      Excel.Range ourRefE = null;
      Excel.Range debitAmountE = null;
      Excel.Range creditAmountE = null;

      // Scalar form of each argument; it stays null when the argument was a range. journalCode,
      // financialYear, financialPeriod, entryNumber, accountCode, debitAmount and creditAmount are
      // later overwritten per header or line row. The values attached in the catch blocks
      // therefore show the last row reached, not the original arguments.
      string division = null;
      long? financialYear = null;
      long? financialPeriod = null;
      string journalCode = null;
      string entryNumber = null;
      DateTime? financialDate = null;
      string glAccountCode = null;
      string glAccountCodeIntermediate = null;
      string description = null;
      string note = null;
      string costCentreCode = null;
      string costUnitCode = null;
      string assetCode = null;
      string projectCode = null;
      decimal? quantity = null;
      decimal? accountCode = null;
      string ourRef = null;
      decimal? debitAmount = null;
      decimal? creditAmount = null;

      // Outer try. Anything that escapes, including the licence failure below, gets the arguments
      // and range labels attached before being rethrown with throw;, which keeps the original
      // stack trace.
      try
      {
        // Nothing is checked, read or sent unless process is true; otherwise control goes straight
        // to the prompt text returned at the end.
        if (process)
        {
          // Access and licence are checked before any argument is converted or any data is read.
          UtilityBase.Current.CheckBasicFunctionAccess(owner, executionOptions, "fenladex_sql_insert", false);

          // A missing module licence raises a licence exception carrying the translated message
          // and hint, so no rows are collected in that case.
          if (!Draritix.Basics.LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlInsert"))
          {
            throw new DraritixLicenceException(
              owner, executionOptions,
              "itgenlic289",
              DataContext.Current.Translations.fenladex_lic289_user_message,
              DataContext.Current.Translations.fenladex_lic289_hint
              );
          }

          // Collecting parameters.

          var ourExecutionHint = ExecutionHints.Parse(owner, executionOptions, executionHint);

          // Every argument follows the same pattern. A range is kept in its ...E variable and its
          // scalar stays null; anything else is converted to the scalar type and the range stays
          // null. For example, financialYearR = 2023 gives financialYear 2023 and financialYearE
          // null, while a block of cells gives financialYearE set and financialYear null. GetData
          // receives both forms of every argument.
          divisionE = divisionR as Excel.Range;
          division = divisionE != null
            ? null
            : DataBasicUtility.ConvertToString(owner, executionOptions, divisionR);

          financialYearE = financialYearR as Excel.Range;
          financialYear = financialYearE != null
            ? (long?)null
            : DataUtility.ConvertTo<long?>(owner, executionOptions, financialYearR, null, false);

          financialPeriodE = financialPeriodR as Excel.Range;
          financialPeriod = financialPeriodE != null
            ? (long?)null
            : DataUtility.ConvertTo<long?>(owner, executionOptions, financialPeriodR, null, false);

          journalCodeE = journalCodeR as Excel.Range;
          journalCode = journalCodeE != null
            ? null
            : DataBasicUtility.ConvertToString(owner, executionOptions, journalCodeR);

          entryNumberE = entryNumberR as Excel.Range;
          entryNumber = entryNumberE != null
            ? null
            : DataBasicUtility.ConvertToString(owner, executionOptions, entryNumberR);

          // The date goes through the Excel date converter rather than a plain type conversion,
          // because Excel keeps dates as serial numbers.
          financialDateE = financialDateR as Excel.Range;
          financialDate = financialDateE != null
            ? (DateTime?)null
            : Utility.Current.ConvertExcelDateToDateTime(owner, executionOptions, financialDateR, true);

          glAccountCodeE = glAccountCodeR as Excel.Range;
          glAccountCode = glAccountCodeE != null
            ? null
            : DataBasicUtility.ConvertToString(owner, executionOptions, glAccountCodeR);

          glAccountCodeIntermediateE = glAccountCodeIntermediateR as Excel.Range;
          glAccountCodeIntermediate = glAccountCodeIntermediateE != null
            ? null
            : DataBasicUtility.ConvertToString(owner, executionOptions, glAccountCodeIntermediateR);

          descriptionE = descriptionR as Excel.Range;
          description = descriptionE != null
            ? null
            : DataBasicUtility.ConvertToString(owner, executionOptions, descriptionR);

          noteE = noteR as Excel.Range;
          note = noteE != null
            ? null
            : DataBasicUtility.ConvertToString(owner, executionOptions, noteR);

          costCentreCodeE = costCentreCodeR as Excel.Range;
          costCentreCode = costCentreCodeE != null
            ? null
            : DataBasicUtility.ConvertToString(owner, executionOptions, costCentreCodeR);

          costUnitCodeE = costUnitCodeR as Excel.Range;
          costUnitCode = costUnitCodeE != null
            ? null
            : DataBasicUtility.ConvertToString(owner, executionOptions, costUnitCodeR);

          assetCodeE = assetCodeR as Excel.Range;
          assetCode = assetCodeE != null
            ? null
            : DataBasicUtility.ConvertToString(owner, executionOptions, assetCodeR);

          projectCodeE = projectCodeR as Excel.Range;
          projectCode = projectCodeE != null
            ? null
            : DataBasicUtility.ConvertToString(owner, executionOptions, projectCodeR);

          // Quantity, account code and both amounts are converted to decimal, so account codes are
          // treated as numbers here and in the ACT filter, which is declared as decimal.
          quantityE = quantityR as Excel.Range;
          quantity = quantityE != null
            ? (decimal?)null
            : DataUtility.ConvertToDecimal(owner, executionOptions, quantityR);

          accountCodeE = accountCodeR as Excel.Range;
          accountCode = accountCodeE != null
            ? (decimal?)null
            : DataUtility.ConvertToDecimal(owner, executionOptions, accountCodeR);

          ourRefE = ourRefR as Excel.Range;
          ourRef = ourRefE != null
            ? null
            : DataBasicUtility.ConvertToString(owner, executionOptions, ourRefR);

          debitAmountE = debitAmountR as Excel.Range;
          debitAmount = debitAmountE != null
            ? (decimal?)null
            : DataUtility.ConvertToDecimal(owner, executionOptions, debitAmountR);

          creditAmountE = creditAmountR as Excel.Range;
          creditAmount = creditAmountE != null
            ? (decimal?)null
            : DataUtility.ConvertToDecimal(owner, executionOptions, creditAmountR);

          try
          {
            // All nineteen ranges are passed to MeasureCommonSizes in argument order, null entries
            // included. It yields the column and row counts that are passed on to GetData.
            Excel.Range[] ranges =
            {
              divisionE,
              financialYearE,
              financialPeriodE,
              journalCodeE,
              entryNumberE,
              financialDateE,
              glAccountCodeE,
              glAccountCodeIntermediateE,
              descriptionE,
              noteE,
              costCentreCodeE,
              costUnitCodeE,
              assetCodeE,
              projectCodeE,
              quantityE,
              accountCodeE,
              ourRefE,
              debitAmountE,
              creditAmountE
            };

            // Both are out arguments, so the initial value 1 is always replaced by what
            // MeasureCommonSizes writes.
            long columns = 1;
            int rows = 1;
            Utility.Current.MeasureCommonSizes(owner, executionOptions, ranges, out columns, out rows);

            // The sparse array object pool from the execution options is shared by GetData and by
            // every client-side filter call below.
            var sap = executionOptions.GetSparseArrayObjectPool();

            // Collecting the data to post.

            var dtr = GetData(
              owner,
              executionOptions,
              sap,
              divisionE,
              division,
              financialYearE,
              financialYear,
              financialPeriodE,
              financialPeriod,
              journalCodeE,
              journalCode,
              entryNumberE,
              entryNumber,
              financialDateE,
              financialDate,
              glAccountCodeE,
              glAccountCode,
              glAccountCodeIntermediateE,
              glAccountCodeIntermediate,
              descriptionE,
              description,
              noteE,
              note,
              costCentreCodeE,
              costCentreCode,
              costUnitCodeE,
              costUnitCode,
              assetCodeE,
              assetCode,
              projectCodeE,
              projectCode,
              quantityE,
              quantity,
              accountCodeE,
              accountCode,
              ourRefE,
              ourRef,
              debitAmountE,
              debitAmount,
              creditAmountE,
              creditAmount,
              columns,
              rows
            );

            // With the show-progress hint, the collected rows are shown in a modal form titled
            // with the table name before anything is posted. ShowDialog blocks until the user
            // closes the form, and the using block disposes it afterwards.
            if (ourExecutionHint.IsShowProgress)
            {
              using (FactsForm t = new FactsForm(owner, executionOptions, false))
              {
                const string tableName = "GeneralLedgerTransactionLines";
                t.SetDataSource(dtr);
                t.Text = GenericUIHelper.FormatWindowTitle(owner, executionOptions, DataContext.Current.Translations.fenladex_progress, tableName);
                t.ShowDialog();
              }
            }

            // One connection manager serves the client-side filters and, at the end of each
            // division, the batch import action.
            var dataProvider = DataContext.Current.GetConnectionManager( owner,  executionOptions );

            // Filter for those records that are not filtered out in SQL pushdown, such as stand-alone '@range'
            // parameters.

            SqlUtility.ClientSideFilterData(
              owner,
              executionOptions,
              dataProvider,
              sap,
              dtr.Data,
              null,
              dtr.Fields,
              null,
              null,
              true
              );

            // processedRows sums the row counts returned by the import action. totalProcessedRows
            // counts source line rows read into transactions, and after all divisions it is
            // compared with the size of the result set.
            var processedRows = 0L;
            var totalProcessedRows = 0L;
            // Case-sensitive comparer for the header sort. The division list uses the same
            // variant, so codes that differ only in case, such as 'A1' and 'a1', form separate
            // partitions and separate uploads.
            var genericDataComparer = GenericDataComparer.CaseSensitiveVariant;

            // The unchecked lookup returns -1 for a missing column. That case becomes a system
            // exception here, because every later step partitions on this column.
            var positionDivisionCode = dtr.Fields.GetPositionByColumnNameUnchecked( owner, executionOptions, "DIVISION_CODE" );

            if ( positionDivisionCode == -1 )
            {
              throw new DraritixSystemException(
                owner, executionOptions,
                "itgenude004",
                "The division code is not available in the result set."
                );
            }

            // Lazy LINQ query. Count() in the trace below enumerates it once, and the division
            // loop enumerates it again, each time reading dtr.Data afresh.
            var allUniqueDivisionCodes =
              dtr.Data
                .Select(m => DataBasicUtility.ConvertToString(owner, executionOptions, m[positionDivisionCode]))
                .Distinct<string>(GenericDataComparer.CaseSensitiveVariant)
              ;

            DraritixTrace.WriteLine(owner,
              executionOptions, $"The result set has {allUniqueDivisionCodes.Count():N0} different division codes in {dtr.Data.Count:N0} rows.", "itgenude038", null, null, null, dtr.Data.Count
              );

            dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "DIVISION_CODE", true);
            // Column definitions are fetched by name from the result set. The header and line
            // collections below are built from clones of them, while the sort expressions use
            // these definitions directly.
            var dtc_jnl = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "JOURNAL_CODE", true);
            var dtc_fyr = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "FIN_YEAR", true);
            var dtc_fpr = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "FIN_PERIOD", true);
            var dtc_enr = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "ENTRY_NR", true);
            var dtc_fdt = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "FIN_DATE", true);
            var dtc_gac = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "GL_ACT_CODE", true);
            var dtc_gai = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "GL_ACT_INT", true);
            var dtc_dsc = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "DESC", true);
            var dtc_nte = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "NOTE", true);
            var dtc_cce = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "COST_CENTRE", true);
            var dtc_cue = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "COST_UNIT", true);
            var dtc_aet = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "ASSET", true);
            var dtc_prj = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "PROJECT", true);
            var dtc_qty = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "QTY", true);
            var dtc_our = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "OUR_REF", true);
            var dtc_dbt = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "DEBIT_AMT", true);
            var dtc_cdt = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "CREDIT_AMT", true);
            var dtc_act = dtr.Fields.GetDatabaseColumnDefinitionByColumnNameSafe(owner, executionOptions, "ACT", true);

            // Header columns that identify one transaction are journal, year, period and entry
            // number, plus the account code when accountCodeInHeader is true; that makes at most
            // five, matching the capacity.
            List<DatabaseColumn> allHeaders =
              new List<DatabaseColumn>(5)
              {
                dtc_jnl.Clone(owner, executionOptions),
                dtc_fyr.Clone(owner, executionOptions),
                dtc_fpr.Clone(owner, executionOptions),
                dtc_enr.Clone(owner, executionOptions)
              };

            // Only the header set depends on this switch. The line set below always includes ACT
            // as well, so in header mode the account code is present in both collections.
            switch (accountCodeInHeader)
            {
              case true:
                allHeaders.Add(dtc_act.Clone(owner, executionOptions));

                DraritixTrace.WriteLine(owner,
                  executionOptions,
                  "Add account code to transaction header instead of line.",
                  "itgenude048"
                  );
                break;

              case false:
                DraritixTrace.WriteLine(owner,
                  executionOptions,
                  "Add account code to transaction line instead of header.",
                  "itgenude049"
                  );
                break;
            }

            // Built from the clones and then renumbered. Positions in header rows are later looked
            // up by name in this collection, not taken from dtr.Fields.
            var dtcTransactionHeader = new DatabaseColumnDefinitionCollection(owner, executionOptions, allHeaders);
            dtcTransactionHeader.RenumberPositions( owner, executionOptions );

            // Fourteen line columns: date, both GL accounts, description, note, cost centre, cost
            // unit, asset, project, quantity, account, reference and the two amounts. Journal,
            // year and period are not among them; the line XML takes those from the current header
            // row.
            var allLines =
              new DatabaseColumn[]
              {
                dtc_fdt.Clone(owner, executionOptions),
                dtc_gac.Clone(owner, executionOptions),
                dtc_gai.Clone(owner, executionOptions),
                dtc_dsc.Clone(owner, executionOptions),
                dtc_nte.Clone(owner, executionOptions),
                dtc_cce.Clone(owner, executionOptions),
                dtc_cue.Clone(owner, executionOptions),
                dtc_aet.Clone(owner, executionOptions),
                dtc_prj.Clone(owner, executionOptions),
                dtc_qty.Clone(owner, executionOptions),
                dtc_act.Clone(owner, executionOptions),
                dtc_our.Clone(owner, executionOptions),
                dtc_dbt.Clone(owner, executionOptions),
                dtc_cdt.Clone(owner, executionOptions)
              };

            // Renumbered like the header collection; positions in line rows are looked up in this
            // collection for each transaction.
            var dtcTransactionLineTotal = new DatabaseColumnDefinitionCollection(owner, executionOptions, allLines);
            dtcTransactionLineTotal.RenumberPositions( owner, executionOptions );

            // Per division the transactions must be processed, as they are being grouped per adminstration.

            foreach (var iDivisionCode in allUniqueDivisionCodes)
            {
              // Each division gets its own writer, XML document, import call and row count. A
              // failure in one division ends the whole method, and any earlier divisions have
              // already been sent by then.
              DraritixTrace.WriteLine(owner,
                executionOptions, $"Process rows of division with code '{iDivisionCode}'.", "itgenude039", null, null, null, null, null, null, null, null, iDivisionCode
                );

              // An XmlWriter writing to a TextWriter takes the encoding in its XML declaration
              // from that writer rather than from XmlWriterSettings.Encoding. The value given to
              // this writer's constructor is therefore what decides the declaration; the settings
              // repeat the same value.
              using (var m = new StringWriterWithEncoding(EncodingUtility.Utf8NoBom))
              {
                // This try sits inside the using of m, so its catch can still read the partial XML
                // from m.
                try
                {
                  var xmlWriterSettings = new XmlWriterSettings();
                  xmlWriterSettings.Indent = true;
                  xmlWriterSettings.Encoding = EncodingUtility.Utf8NoBom;

                  using (var xmlTextWriter =
                    XmlWriter.Create(m, xmlWriterSettings)
                    )
                  {
                    // Layout: one eExact root per division, then one GLTransactions element per
                    // header row, each holding one GLTransaction followed by a Topics block.
                    xmlTextWriter.WriteStartDocument();

                    // Counts the header rows written in this division; it is used only to number
                    // transactions in trace messages.
                    var transactions = 0L;
                    xmlTextWriter.WriteStartElement("eExact");
                    // Declares the xsi prefix on the root and sets xsi:noNamespaceSchemaLocation
                    // to the schema file name; every element is written without a namespace.
                    xmlTextWriter.WriteAttributeString("xmlns", "xsi", null, "http://www.w3.org/2001/XMLSchema-instance");
                    xmlTextWriter.WriteAttributeString("xsi", "noNamespaceSchemaLocation", null, "eExact-XML.xsd");
                    // The audit text goes into an XML comment. XmlWriter rejects comment text that
                    // contains '--' or ends with '-', and such an error would reach the catch
                    // below.
                    xmlTextWriter.WriteComment(dtr.GetAuditInformationXmlOutput(owner, executionOptions));

                    var filteredTransactionHeaders = new ResultSet();

                    // Header query: rows of this division only, projected onto the header columns,
                    // so each result row holds just journal, year, period, entry and possibly
                    // account.
                    QueryObject selectStatementHeaderPartition = new QueryObject();

                    selectStatementHeaderPartition.AddFilter(
                        owner, executionOptions,
                        new SimpleFilter(
                          owner,  executionOptions,
                          new DatabaseColumn(owner,  executionOptions, "DIVISION_CODE", "string", null, null),
                          CompareOperator.Equals,
                          iDivisionCode
                          )
                        );

                    selectStatementHeaderPartition.AddSelect( dtcTransactionHeader );

                    // The result is assigned only to filteredTransactionHeaders. Each line query
                    // further down passes dtr.Data again, so every partition starts from the full
                    // set.
                    filteredTransactionHeaders.Data = SqlUtility.ClientSideFilterData(
                      owner, executionOptions,
                      dataProvider,
                      sap,
                      dtr.Data,
                      null,
                      dtr.Fields,
                      dtcTransactionHeader,
                      selectStatementHeaderPartition,
                      false
                      );

                    // This first count covers every GL row of the division, before duplicate
                    // header rows are removed.
                    long recordsInPartition = filteredTransactionHeaders.Data.Count;

                    DraritixTrace.WriteLine(
                      owner, executionOptions,
                      $"There are {recordsInPartition:N0} GL transaction rows for division '{iDivisionCode}'.",
                      "itgenude046",
                      null,
                      null,
                      null,
                      recordsInPartition,
                      null,
                      null,
                      null,
                      null,
                      iDivisionCode
                      );

                    // Fields must describe the projected shape before sorting and before positions
                    // are looked up, since the rows now hold header columns only.
                    filteredTransactionHeaders.Fields = dtcTransactionHeader;

                    // Orders header rows by journal, year, period, account (header mode only) and
                    // entry number, compared case-sensitively, before duplicates are removed.
                    var sortTransactionHeaders = new SortExpressions(5);

                    sortTransactionHeaders.Add( new SortExpression( owner, executionOptions,dtc_jnl, SortDirection.Ascending ));
                    sortTransactionHeaders.Add( new SortExpression( owner, executionOptions,dtc_fyr, SortDirection.Ascending ));
                    sortTransactionHeaders.Add( new SortExpression( owner, executionOptions,dtc_fpr, SortDirection.Ascending ));

                    if ( accountCodeInHeader )
                    {
                      sortTransactionHeaders.Add(new SortExpression(owner, executionOptions, dtc_act, SortDirection.Ascending));
                    }

                    sortTransactionHeaders.Add(new SortExpression(owner, executionOptions, dtc_enr, SortDirection.Ascending));

                    filteredTransactionHeaders.Sort(
                      owner, executionOptions,
                      sortTransactionHeaders, genericDataComparer
                      );

                    // Removing duplicate header rows turns many line rows into one transaction
                    // each. For example, three rows with journal 70, year 2024, period 3 and entry
                    // 15 collapse into one header row, and the line query later finds all three
                    // again.
                    filteredTransactionHeaders.Data =
                      ExpressionUtility.Distinct(owner, executionOptions, filteredTransactionHeaders.Data).ToList();

                    // Positions come from the header collection. In line mode the account position
                    // is a placeholder 0, and it is read only when accountCodeInHeader is true.
                    var positionFinancialYear = filteredTransactionHeaders.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "FIN_YEAR" );

                    var positionFinancialPeriod = filteredTransactionHeaders.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "FIN_PERIOD" );

                    var positionJournalCode = filteredTransactionHeaders.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "JOURNAL_CODE" );

                    var positionAccountCode = accountCodeInHeader
                      ? filteredTransactionHeaders.Fields.GetPositionByColumnNameSafe(owner, executionOptions, "ACT")
                      : 0;

                    var positionEntryNumber = filteredTransactionHeaders.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "ENTRY_NR" );

                    // Recounted after removing duplicates, so this is now the number of
                    // transactions rather than rows.
                    recordsInPartition = filteredTransactionHeaders.Data.Count;

                    DraritixTrace.WriteLine( owner, executionOptions, $"There are {recordsInPartition:N0} unique transactions for division '{iDivisionCode}', group by account: {accountCodeInHeader}.",
                      "itgenude040", null, null, null, recordsInPartition
                      );

                    // One pass per transaction header: open GLTransactions, write the transaction
                    // with its lines, then write the Topics block and close the wrapper.
                    foreach ( ISparseArray ia in filteredTransactionHeaders.Data )
                    {
                      transactions++;

                      xmlTextWriter.WriteStartElement("GLTransactions");

                      // The shared scalar variables are overwritten from the header row.
                      // Validation messages, the zero-lines error and the catch blocks therefore
                      // report this transaction's values.
                      entryNumber = DataBasicUtility.ConvertToString(owner, executionOptions, ia[positionEntryNumber]);
                      financialPeriod = DataUtility.ConvertTo<long?>(owner, executionOptions, ia[positionFinancialPeriod], null, false);
                      financialYear = DataUtility.ConvertTo<long?>(owner, executionOptions, ia[positionFinancialYear], null, false);
                      journalCode = DataBasicUtility.ConvertToString(owner, executionOptions, ia[positionJournalCode]);

                      try
                      {
                        // GLTransaction is opened before validation. A header that fails leaves it
                        // open in the partial XML that the division catch attaches.
                        xmlTextWriter.WriteStartElement( "GLTransaction" );

                        // An empty or missing entry number only omits the entry attribute. Such
                        // headers are matched to their lines by the null test on ENTRY_NR further
                        // down.
                        if (!string.IsNullOrEmpty(entryNumber))
                        {
                          xmlTextWriter.WriteAttributeString("entry", entryNumber);
                        }

                        // Journal, year and period are required on every header. Only a null
                        // journal code fails here, so an empty string passes; year and period must
                        // have values after conversion.
                        if (null == journalCode)
                        {
                          throw new ValidationException(
                            owner, executionOptions,
                            "itgenude001",
                            DataContext.Current.Translations.fenladex_journal_code_missing
                            );
                        }

                        if ( !financialYear.HasValue )
                        {
                          throw new ValidationException(
                            owner, executionOptions,
                            "itgenude007",
                            DataContext.Current.Translations.fenladex_ude007_user_message
                            );
                        }

                        if ( !financialPeriod.HasValue )
                        {
                          throw new ValidationException(
                            owner, executionOptions,
                            "itgenude008",
                            DataContext.Current.Translations.fenladex_ude008_user_message
                            );
                        }

                        xmlTextWriter.WriteStartElement( "Journal" );
                        xmlTextWriter.WriteAttributeWithValue("code", journalCode);
                        xmlTextWriter.WriteEndElement();

                        // In header mode the account code is taken from the header row. A missing
                        // value raises a validation error that carries the column position and the
                        // row text.
                        if ( accountCodeInHeader )
                        {
                          accountCode = DataUtility.ConvertToDecimal( owner, executionOptions, ia[positionAccountCode]);

                          if ( !accountCode.HasValue )
                          {
                            var ve = new ValidationException(
                              owner, executionOptions,
                              "itgenude037",
                              DataContext.Current.Translations.fenladex_ude037_user_message,
                              DataContext.Current.Translations.fenladex_ude037_hint
                              );

                            ve.Data.AddOrKeepUntyped( owner, executionOptions,"draritix-control-post-eolgltxn-index-header-account-code",
                              positionAccountCode
                              );

                            ve.Data.AddOrKeepUntyped( owner, executionOptions,"draritix-control-post-eolgltxn-header-row",
                              ia.ToString()
                              );

                            throw ve;
                          }

                          xmlTextWriter.WriteStartElement("Account");
                          xmlTextWriter.WriteAttributeWithValue("code", accountCode);
                          xmlTextWriter.WriteEndElement();
                        }

                        // Line query for this transaction: same division, journal, year and period
                        // as the header, projected onto the line columns.
                        var filteredTransactionLines = new ResultSet();

                        QueryObject selectStatementPartition = new QueryObject();

                        selectStatementPartition.AddFilter(
                            owner, executionOptions,
                            new SimpleFilter(
                              owner,  executionOptions,
                              new DatabaseColumn(owner,  executionOptions, "DIVISION_CODE", "string", null, null),
                              CompareOperator.Equals,
                              iDivisionCode
                              )
                            );

                        selectStatementPartition.AddFilter(
                            owner, executionOptions,
                            new SimpleFilter(
                              owner,  executionOptions,
                              new DatabaseColumn(owner,  executionOptions, "JOURNAL_CODE", "string", null, null),
                              CompareOperator.Equals,
                              ia[positionJournalCode]
                              )
                            );

                        selectStatementPartition.AddFilter(
                            owner, executionOptions,
                            new SimpleFilter(
                              owner,  executionOptions,
                              new DatabaseColumn(owner,  executionOptions, "FIN_YEAR", "int32", null, null),
                              CompareOperator.Equals,
                              ia[positionFinancialYear]
                              )
                            );

                        selectStatementPartition.AddFilter(
                            owner, executionOptions,
                            new SimpleFilter(
                              owner,  executionOptions,
                              new DatabaseColumn(owner,  executionOptions, "FIN_PERIOD", "int32", null, null),
                              CompareOperator.Equals,
                              ia[positionFinancialPeriod]
                              )
                            );

                        // A header row without an entry number takes in only the lines with the
                        // same journal, year, period (and account) that also have no entry number.
                        if ( !string.IsNullOrEmpty( entryNumber  ))
                        {
                          selectStatementPartition.AddFilter(
                              owner, executionOptions,
                              new SimpleFilter(
                                owner,  executionOptions,
                                new DatabaseColumn(owner,  executionOptions, "ENTRY_NR", "int32", null, null),
                                CompareOperator.Equals,
                                ia[positionEntryNumber]
                                )
                              );
                        }
                        else
                        {
                          selectStatementPartition.AddFilter(
                              owner, executionOptions,
                              new SimpleFilter(
                                owner,  executionOptions,
                                new DatabaseColumn(owner,  executionOptions, "ENTRY_NR", "int32", null, null),
                                CompareOperator.IsNull,
                                true
                                )
                              );
                        }

                        // In header mode the lines are also limited to the header's account code.
                        // Lines of one entry with two account codes therefore become two
                        // transactions.
                        if ( accountCodeInHeader )
                        {
                          selectStatementPartition.AddFilter(
                              owner, executionOptions,
                              new SimpleFilter(
                                owner,  executionOptions,
                                new DatabaseColumn(owner,  executionOptions, "ACT", "decimal", null, null),
                                CompareOperator.Equals,
                                ia[positionAccountCode]
                                )
                              );
                        }

                        // Filtered again from the full dtr.Data with all conditions combined; the
                        // result holds the line rows of this one transaction.
                        selectStatementPartition.AddSelect( dtcTransactionLineTotal );

                        filteredTransactionLines.Data = SqlUtility.ClientSideFilterData(
                          owner, executionOptions,
                          dataProvider,
                          sap,
                          dtr.Data,
                          null,
                          dtr.Fields,
                          dtcTransactionLineTotal,
                          selectStatementPartition,
                          false
                          );

                        var recordsInTransaction = filteredTransactionLines.Data.Count;

                        DraritixTrace.WriteLine(owner,
                          executionOptions, $"There are {recordsInTransaction:N0} GL transaction lines for transaction #{transactions:N0}.",
                          "itgenude047",
                          null,
                          null,
                          null,
                          recordsInTransaction,
                          null,
                          null,
                          null,
                          null,
                          iDivisionCode
                          );

                        // Fields is switched to the line collection, so the positions below index
                        // the projected line rows. They are looked up again for every transaction.
                        filteredTransactionLines.Fields = dtcTransactionLineTotal;

                        var positionFinancialDate = filteredTransactionLines.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "FIN_DATE" );
                        var positionGlAccountCode = filteredTransactionLines.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "GL_ACT_CODE" );
                        var positionGlAccountCodeIntermediate = filteredTransactionLines.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "GL_ACT_INT" );
                        var positionDescription = filteredTransactionLines.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "DESC" );
                        var positionQuantity = filteredTransactionLines.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "QTY" );
                        var positionDebitAmount = filteredTransactionLines.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "DEBIT_AMT" );
                        var positionCreditAmount = filteredTransactionLines.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "CREDIT_AMT" );
                        var positionNote = filteredTransactionLines.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "NOTE" );
                        var positionCostCentre = filteredTransactionLines.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "COST_CENTRE" );
                        var positionCostUnit = filteredTransactionLines.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "COST_UNIT" );
                        var positionAsset = filteredTransactionLines.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "ASSET" );
                        var positionProject = filteredTransactionLines.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "PROJECT" );
                        var positionLineAccountCode = filteredTransactionLines.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "ACT" );
                        var positionReference = filteredTransactionLines.Fields.GetPositionByColumnNameSafe( owner, executionOptions, "OUR_REF" );

                        DraritixTrace.WriteLine(
                          owner, executionOptions, $"{filteredTransactionLines.Data.Count:N0} transactions for this transaction in division '{iDivisionCode}'.",
                          "itgenude041",
                          null,
                          null,
                          null,
                          filteredTransactionLines.Data.Count,
                          null,
                          null,
                          null,
                          null,
                          iDivisionCode
                          );

                        // A header built from the rows should match at least one line. If none
                        // match, a validation error names entry, division, journal, year and
                        // period.
                        if (filteredTransactionLines.Data.Count == 0)
                        {
                          throw new ValidationException(
                            owner, executionOptions,
                            "itgenude006",
                            StringifyFormat.FormatSafe( DataContext.Current.Translations.fenladex_ude006_user_message_par5, entryNumber, iDivisionCode, journalCode, financialYear, financialPeriod ),
                            DataContext.Current.Translations.fenladex_ude006_hint
                            );
                        }

                        // Every matched line row counts towards totalProcessedRows, even when it
                        // yields no XML line.
                        foreach ( ISparseArray ia2 in filteredTransactionLines.Data )
                        {
                          totalProcessedRows++;

                          // Debit and credit become separate signed amounts: the debit as is, the
                          // credit negated, both converted to double. Debit 100 with no credit
                          // writes one line of 100. Debit 100 with credit 40 writes two lines, 100
                          // and -40. A row with neither writes no line at all.
                          debitAmount = DataUtility.ConvertToDecimal( owner, executionOptions, ia2[positionDebitAmount]);
                          creditAmount = DataUtility.ConvertToDecimal(owner, executionOptions, ia2[positionCreditAmount]);

                          var amounts = new List<double>(2);

                          if (debitAmount.HasValue)
                          {
                            amounts.Add(DataUtility.ConvertToDouble(owner, executionOptions, debitAmount) ?? 0);
                          }

                          if (creditAmount.HasValue)
                          {
                            amounts.Add(-(DataUtility.ConvertToDouble(owner, executionOptions, creditAmount) ?? 0));
                          }

                          // Each amount repeats the full line content: date, year, period,
                          // accounts, texts, dimensions and reference. Only Value differs between
                          // the two lines.
                          foreach (var amount in amounts)
                          {
                            xmlTextWriter.WriteStartElement("GLTransactionLine");
                            // The date comes from the line row; year and period come from the
                            // header row.
                            xmlTextWriter.WriteElementWithValue("Date", ia2[positionFinancialDate]);

                            xmlTextWriter.WriteStartElement( "FinYear" );
                            xmlTextWriter.WriteAttributeWithValue("number", financialYear);
                            xmlTextWriter.WriteEndElement();

                            xmlTextWriter.WriteStartElement("FinPeriod" );
                            xmlTextWriter.WriteAttributeWithValue("number", financialPeriod);
                            xmlTextWriter.WriteEndElement();

                            // Throws only when the row has no GL account and the glAccountCode
                            // argument was a range or empty. The check runs per amount, after
                            // Date, FinYear and FinPeriod have been written.
                            if ( ia2[positionGlAccountCode] == null && string.IsNullOrEmpty(glAccountCode))
                            {
                              throw new ValidationException(
                                owner, executionOptions,
                                "itgenude002",
                                DataContext.Current.Translations.fenladex_general_ledger_account_code_missing
                                );
                            }

                            xmlTextWriter.WriteStartElement( "GLAccount" );
                            xmlTextWriter.WriteAttributeWithValue("code", ia2[positionGlAccountCode]);
                            xmlTextWriter.WriteEndElement();

                            // Any non-null intermediate GL account on a line stops the whole
                            // upload, and GLAccount is already written at that point.
                            if (ia2[positionGlAccountCodeIntermediate] != null)
                            {
                              throw new ValidationException(
                                owner, executionOptions,
                                "itgenude003",
                                DataContext.Current.Translations.fenladex_general_ledger_account_code_intermediate_postings_not_supported
                                );
                            }

                            // Description, Note and Quantity are written for every line whatever
                            // their values. The dimension elements that follow are written only
                            // for non-null values.
                            xmlTextWriter.WriteElementWithValue("Description", ia2[positionDescription]);
                            xmlTextWriter.WriteElementWithValue("Note", ia2[positionNote]);
                            xmlTextWriter.WriteElementWithValue("Quantity", ia2[positionQuantity]);

                            if (ia2[positionProject] != null)
                            {
                              xmlTextWriter.WriteStartElement("Project");
                              xmlTextWriter.WriteAttributeWithValue("code", ia2[positionProject]);
                              xmlTextWriter.WriteEndElement();
                            }

                            if (ia2[positionAsset] != null)
                            {
                              xmlTextWriter.WriteStartElement("Asset");
                              xmlTextWriter.WriteAttributeWithValue("code", ia2[positionAsset]);
                              xmlTextWriter.WriteEndElement();
                            }

                            if (ia2[positionCostCentre] != null)
                            {
                              xmlTextWriter.WriteStartElement("Costcenter");
                              xmlTextWriter.WriteAttributeWithValue("code", ia2[positionCostCentre]);
                              xmlTextWriter.WriteEndElement();
                            }

                            if (ia2[positionCostUnit] != null)
                            {
                              xmlTextWriter.WriteStartElement("Costunit");
                              xmlTextWriter.WriteAttributeWithValue("code", ia2[positionCostUnit]);
                              xmlTextWriter.WriteEndElement();
                            }

                            // The line-level Account is written only in line mode. In header mode
                            // the code already appears once, on the GLTransaction.
                            if (!accountCodeInHeader && ia2[positionLineAccountCode] != null)
                            {
                              xmlTextWriter.WriteStartElement("Account");
                              xmlTextWriter.WriteAttributeWithValue("code", ia2[positionLineAccountCode]);
                              xmlTextWriter.WriteEndElement();
                            }

                            // Amount/Value holds the signed double: positive for a debit, negative
                            // for a credit.
                            xmlTextWriter.WriteStartElement("Amount");

                            xmlTextWriter.WriteStartElement("Value");

                            xmlTextWriter.WriteValue(amount);
                            xmlTextWriter.WriteEndElement();

                            xmlTextWriter.WriteEndElement();

                            // OUR_REF is written as InvoiceNumber inside References, only when
                            // present.
                            if (ia2[positionReference] != null)
                            {
                              xmlTextWriter.WriteStartElement( "References" );
                              xmlTextWriter.WriteElementWithValue("InvoiceNumber", ia2[positionReference]);
                              xmlTextWriter.WriteEndElement();
                            }
                            xmlTextWriter.WriteEndElement();
                          }
                        }

                        // Closes GLTransaction; the GLTransactions element stays open for the
                        // Topics block.
                        xmlTextWriter.WriteEndElement();
                      }
                      catch (Exception e)
                      {
                        // The failing transaction's header values are attached and the exception
                        // is rethrown; the division catch then adds the partial XML.
                        e.Data.AddOrKeepUntyped( owner, executionOptions,
                          "draritix-post-eol-gl-transaction-lines-entry-number", entryNumber
                          );
                        e.Data.AddOrKeepUntyped( owner, executionOptions,
                          "draritix-post-eol-gl-transaction-lines-financial-period", financialPeriod
                          );
                        e.Data.AddOrKeepUntyped(owner, executionOptions,
                          "draritix-post-eol-gl-transaction-lines-financial-year", financialYear
                          );
                        e.Data.AddOrKeepUntyped( owner, executionOptions,
                          "draritix-post-eol-gl-transaction-lines-journal-code", journalCode
                          );
                        throw;
                      }

                      // The Topics block is written inside the GLTransactions element, after each
                      // GLTransaction, so every header row produces its own GLTransactions wrapper
                      // with a Topic count of the single transaction that this wrapper holds.
                      xmlTextWriter.WriteStartElement("Topics");
                      xmlTextWriter.WriteStartElement("Topic");
                      // UploadTopic is the topic code of this upload; the same value is passed as the topic
                      // parameter of the batch import, so the two must stay equal.
                      xmlTextWriter.WriteAttributeString("code", UploadTopic);
                      xmlTextWriter.WriteAttributeWithValue("count", 1L);
                      // Closes Topic, Topics and then the GLTransactions element opened at the
                      // start of this header row.
                      xmlTextWriter.WriteEndElement();
                      xmlTextWriter.WriteEndElement();
                      xmlTextWriter.WriteEndElement();
                    }

                    // Closes the eExact root after the division's last transaction.
                    xmlTextWriter.WriteEndElement();

                    xmlTextWriter.WriteEndDocument();
                  }
                }
                catch (Exception e)
                {
                  // The XML written up to the failure is attached with the division code before
                  // rethrowing. The XmlWriter's using block has already ended here, so its
                  // buffered output has been flushed into m.
                  var xmlSoFar = m.ToString();

                  e.Data.AddOrKeepUntyped( owner, executionOptions,
                    "draritix-post-eol-gl-transaction-lines-xml-sofar", xmlSoFar
                    );

                  e.Data.AddOrKeepUntyped( owner, executionOptions,
                    "draritix-exception-partition", iDivisionCode
                    );
                  throw;
                }

                // Read after the XmlWriter has been disposed, so m holds the complete document,
                // end tags included.
                var xml = m.ToString();

                // The whole XML is traced together with the topic and the division code.
                DraritixTrace.WriteLine(
                  owner, executionOptions,
                  $"Upload XML topic '{UploadTopic}' message: {xml}",
                  "itgenude045",
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  null,
                  iDivisionCode
                  );

                // Import arguments, all strings: topic (the same UploadTopic written in the Topic
                // elements), the xml and the division code.
                var parameters = new ParameterList();
                parameters.Add(owner, executionOptions, new Parameter(owner,  executionOptions, "topic", "string", UploadTopic, false, null, false));
                parameters.Add(owner, executionOptions, new Parameter(owner,  executionOptions, "xml", "string", xml, false, null, false));
                parameters.Add(owner, executionOptions, new Parameter(owner,  executionOptions, "division", "string", iDivisionCode, false, null, false));

                // The batch import runs once per division. Its returned count is what the final
                // message reports, while the check below uses the count of line rows read instead.
                var rowsAdded =
                  dataProvider.ExecuteAction(
                    owner, executionOptions, null,
                    "eol_batch_import_xml",
                    parameters,
                    "GLTransactionLines"
                    );

                DraritixTrace.WriteLine(owner,
                  executionOptions, $"Processed {rowsAdded:N0} rows at {DateTime.UtcNow}.",
                  "itgenude042",
                  null,
                  null,
                  null,
                  rowsAdded
                  );

                processedRows += rowsAdded;
              }
            }

            // After all divisions have been uploaded, the line rows read must equal the rows in
            // the result set. A row matched by no transaction, or by two, makes the totals differ.
            // The error is raised only after the uploads have been made.
            if (totalProcessedRows != dtr.Data.Count)
            {
              throw new DraritixSystemException(
                owner,  executionOptions,
                "itgenude005",
                $"Expected to process a total of {dtr.Data.Count:N0} rows, but instead processed {totalProcessedRows} rows."
              );
            }

            // The quoted separators always produce '-' and ':' in dd-MM-yyyy HH:mm:ss, whatever
            // the current culture; the time is UTC.
            return StringifyFormat.FormatSafe(
              DataContext.Current.Translations.fenladex_control_processed_rows_at_par2,
              processedRows,
              DateTime.UtcNow.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss")
            );
          }
          catch (Exception e)
          {
            // Inner catch: attaches the scalar values, several as last overwritten by header and
            // line rows, and rethrows. The outer catch then adds its own keys and the range
            // labels.
            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-process",
              process
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-fin-year",
              financialYear
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-fin-period",
              financialPeriod
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-journal-code",
              journalCode
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-entry-number",
              entryNumber
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-fin-date",
              financialDate
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-gl-account-code",
              glAccountCode
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-gl-account-code-int",
              glAccountCodeIntermediate
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-description",
              description
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-note",
              note
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-cost-centre",
              costCentreCode
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-cost-unit",
              costUnitCode
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-asset",
              assetCode
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-project",
              projectCode
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-quantity",
              quantity
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-act",
              accountCode
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-our-ref",
              ourRef
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-debit-amount",
              debitAmount
              );

            e.Data.AddOrKeepUntyped( owner, executionOptions,
              "draritix-post-eol-gl-transaction-lines-credit-amount",
              creditAmount
              );

            throw;
          }
        }

        // Reached only when process is false: returns a translated text asking the caller to set
        // the process parameter, without reading, checking or posting anything.
        return DataContext.Current.Translations.fenladex_sql_set_the_parameter_process;
      }
      catch (Exception e)
      {
        // Outer catch: attaches the flags, the hint and every argument in scalar form, then labels
        // for the arguments passed as ranges.
        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-process",
          process
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-account-code-header",
          accountCodeInHeader
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-execution-hint",
          executionHint
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-division",
          division
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-year",
          financialYear
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-period",
          financialPeriod
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-journal",
          journalCode
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-entry",
          entryNumber
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-date",
          financialDate
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-glaccount",
          glAccountCode
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-glaccount-int",
          glAccountCodeIntermediate
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-description",
          description
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-note",
          note
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-cost-center",
          costCentreCode
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-cost-unit",
          costUnitCode
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-asset",
          assetCode
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-project",
          projectCode
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-quantity",
          quantity
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-account",
          accountCode
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-ref",
          ourRef
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-debit",
          debitAmount
          );

        e.Data.AddOrKeepUntyped( owner, executionOptions,
          "draritix-post-eol-gl-transaction-lines-credit",
          creditAmount
          );

        // For each argument passed as a range, its label is attached under a key that ends in the
        // short name listed here. Null ranges and empty labels are skipped.
        foreach ( var rangeLabel in new Dictionary<string, Excel.Range>
        {
          {"division", divisionE},
          {"year", financialYearE},
          {"period", financialPeriodE},
          {"journal", journalCodeE},
          {"entry", entryNumberE},
          {"date", financialDateE},
          {"glaccount", glAccountCodeE},
          {"glaccount-int", glAccountCodeIntermediateE},
          {"description", descriptionE},
          {"note", noteE},
          {"cost-centre", costCentreCodeE},
          {"cost-unit", costUnitCodeE},
          {"asset", assetCodeE},
          {"project", projectCodeE},
          {"quantity", quantityE},
          {"account", accountCodeE},
          {"ref", ourRefE},
          {"debit", debitAmountE},
          {"credit", creditAmountE}
        })
        {
          if (rangeLabel.Value != null)
          {
            var label = Utility.Current.ConvertExcelRangeToLabel(owner, executionOptions, rangeLabel.Value, true);

            if (!string.IsNullOrEmpty(label))
            {
              e.Data.AddOrKeepUntyped(owner, executionOptions,
                "draritix-post-eol-gl-transaction-lines-range-" + rangeLabel.Key,
                label
                );
            }
          }
        }

        // throw; rethrows the same exception, keeping its stack trace and everything attached to
        // its Data.
        throw;
      }
    }
  }
}
